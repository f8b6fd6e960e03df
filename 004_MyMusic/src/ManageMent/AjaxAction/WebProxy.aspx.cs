/*
 * Fetches a remote page for the browser and writes its HTML back, but only when the decoded "url"
 * query value begins with an enabled host's Domain followed by "/Tools/Monitor.aspx?". Any other
 * request gets an empty response. The host list is read from the Host table on each request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyMusic.AppClass;
using MyMusic.DBUtility;

namespace MyMusic.ManageMent.AjaxAction
{
    public partial class WebProxy : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string url = Server.UrlDecode(Request.QueryString["url"]);
            // The null check comes first, so IsMonitorUrl never receives a null url.
            if (url != null && IsMonitorUrl(url))
            {
                string html = Utility.GetURL(url, "GB2312");
                Response.Write(html);
                Response.End();
            }
            else
            {
                Response.Write("");
                Response.End();
            }
        }

        /// <summary>
        /// 只代理启用的主机的监控页(SystemInfo.aspx所列的地址)
        /// </summary>
        private bool IsMonitorUrl(string url)
        {
            DataSet ds = DbHelperSQL.Query("Select * From [Host] where IsUse=1 ");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Prefix test per enabled row: a Domain value D admits only URLs that start with D
                // + "/Tools/Monitor.aspx?". The first matching row returns true; an empty table
                // gives false.
                if (url.StartsWith(row["Domain"].ToString() + "/Tools/Monitor.aspx?"))
                    return true;
            }
            return false;
        }
    }
}
