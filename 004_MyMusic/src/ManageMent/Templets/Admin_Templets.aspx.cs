/*
 * Fills strTempletList with an HTML list of every .html file in the current style's template
 * folder and its subfolders. Each item links to Do_Templets.aspx, with the bare file name as a and
 * the folder-relative path as b, both URL-encoded, and shows the HTML-encoded path. For example,
 * sub\index.html appears as sub/index.html.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;

namespace MyMusic.ManageMent.Templets
{
    /// <summary>
    /// 当前风格的模板文件列表
    /// </summary>
    public class Admin_Templets : System.Web.UI.Page
    {
        public string strTempletList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            string folder = Server.MapPath("/templets/" + AppClass.SystemInfo.GetSystemInfo().SiteStyle + "/");
            StringBuilder sBuilder = new StringBuilder();
            foreach (string file in Directory.GetFiles(folder, "*.html", SearchOption.AllDirectories))
            {
                string name = file.Substring(folder.Length).TrimStart('/', '\\').Replace("\\", "/");
                sBuilder.Append("<li><a href=\"Do_Templets.aspx?a=" + Server.UrlEncode(Path.GetFileName(file)) + "&amp;b=" + Server.UrlEncode(name) + "\">" + Server.HtmlEncode(name) + "</a></li>\n");
            }
            strTempletList = sBuilder.ToString();
        }
    }
}
