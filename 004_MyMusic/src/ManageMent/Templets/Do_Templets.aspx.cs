/*
 * Lets an admin view and overwrite one .html template file of the current site style. Query value
 * "a" must be non-empty, and "b" is a path relative to /templets/<SiteStyle>/. GetTempletFile
 * resolves that path and returns null unless the full path stays inside the style folder and ends
 * in ".html". Page_Load loads the file into txtContent on first load, and Button2_Click resolves
 * the path again and writes the box back as UTF-8.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using MyMusic.AppClass;

namespace MyMusic.ManageMent.Templets
{
    public partial class Do_Templets : System.Web.UI.Page
    {
        public string nTempletName = "";
        public string nPath = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            nTempletName = Request.QueryString["a"] ?? "";
            nPath = Request.QueryString["b"] ?? "";
            if (!IsPostBack)
            {
                if (!string.IsNullOrEmpty(nTempletName) && !string.IsNullOrEmpty(nPath))
                {
                    // A quick check on the raw value: "x/a.html" passes, "a.htm" fails. With no
                    // dot, LastIndexOf gives -1 and the whole string is compared.
                    if (nPath.Substring(nPath.LastIndexOf(".") + 1) != "html")
                    {
                        Response.Write("<script>alert('非法操作');window.location.replace('Admin_Templets.aspx');</script>");
                        return;
                    }
                    if (GetTempletFile() == null)
                    {
                        Response.Write("<script>alert('非法操作');window.location.replace('Admin_Templets.aspx');</script>");
                        return;
                    }
                    LoadCode();
                }
                else
                    Response.Write("<script>alert('非法操作');window.location.replace('Admin_Templets.aspx');</script>");
            }
        }

        private string GetTempletFile()
        {
            string folder = Server.MapPath("/templets/" + AppClass.SystemInfo.GetSystemInfo().SiteStyle + "/");
            string basePath = Path.GetFullPath(folder);
            // The trailing separator keeps a sibling folder whose name merely starts with the same
            // text from passing the prefix test.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            // Slashes become backslashes, and GetFullPath collapses "..", so "../a.html" resolves
            // outside basePath and gets null.
            string fullPath = Path.GetFullPath(folder + nPath.Replace("/", "\\"));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || Path.GetExtension(fullPath) != ".html")
                return null;
            return fullPath;
        }

        private void LoadCode()
        {
            // Page_Load has already checked that this returns a path.
            StreamReader sr = new StreamReader(GetTempletFile(), Encoding.UTF8);
            this.txtContent.Text = sr.ReadToEnd();
            sr.Dispose();
            sr.Close();
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            string file = GetTempletFile();
            if (file == null)
            {
                Response.Write("<script>alert('非法操作');window.location.replace('Admin_Templets.aspx');</script>");
                return;
            }
            // false means the file is overwritten, not appended to.
            StreamWriter sw=new StreamWriter(file, false, Encoding.UTF8);
            sw.Write(txtContent.Text);
            sw.Flush();
            sw.Dispose();
            sw.Close();
            Response.Write("<script>alert('更新成功');window.location.replace('Admin_Templets.aspx');</script>");
        }
    }
}
