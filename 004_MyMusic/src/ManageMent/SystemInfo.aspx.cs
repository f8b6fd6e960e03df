/*
 * Admin page that shows one monitor block per enabled host. It reads an HTML fragment template
 * once. For each Host row with IsUse=1, it fills in the host id, IP and a proxied monitor URL. The
 * joined result is exposed through strMonitorSta for the markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MyMusic.DBUtility;
using System.IO;
using System.Text;

namespace MyMusic.ManageMent
{
	/// <summary>
	///SystemInfo 的摘要说明
	/// </summary>
    public class SystemInfo : System.Web.UI.Page
    {
        protected HtmlForm form1;
        public string strMonitorSta = "";
        public string AdminName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Reads the admin name that CheckSession stores in session for management pages.
                // If it is absent, ToString throws NullReferenceException.
                AdminName = Session["KEN_AdminName"].ToString();
                AppServerMonitor();
            }
        }

        /// <summary>
        /// Appserver监控信息
        /// </summary>
        private void AppServerMonitor()
        {
            string hostID = "";
            string hostIP = "";
            string MonitorUrl = "";
            Random ran = new Random();
            // The template is read once and reused for every host row.
            StreamReader loSr = new StreamReader(Server.MapPath("INC/Template_Monitor.txt"));
            string ls_str = loSr.ReadToEnd();
            loSr.Close();
            loSr.Dispose();
            StringBuilder sBuilder = new StringBuilder();
            DataSet ds = DbHelperSQL.Query("Select * From [Host] where IsUse=1 ");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                hostID = ds.Tables[0].Rows[i]["HostID"].ToString();
                hostIP = ds.Tables[0].Rows[i]["HostIP"].ToString();
                // Adds a random r value to each host's monitor URL so it differs on every load.
                // The whole target is URL-encoded so it travels as the single url parameter of
                // WebProxy.aspx.
                MonitorUrl = "AjaxAction/WebProxy.aspx?url=" + Server.UrlEncode(ds.Tables[0].Rows[i]["Domain"].ToString() + "/Tools/Monitor.aspx?r=" + ran.Next().ToString());
                // Replaces the $ServerID, $ServerUrl and $ServerName placeholders in a copy of the
                // template for this host.
                sBuilder.Append(ls_str.Replace("$ServerID", hostID).Replace("$ServerUrl", MonitorUrl).Replace("$ServerName", hostIP));
            }
            strMonitorSta = sBuilder.ToString();
            ds.Dispose();
        }
    }
}
