/*
 * Writes the result of CpuUsage.GetCpuUsage straight into the response body each time the page
 * loads.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;

namespace MyMusic.AppServer.Tools
{
    public partial class Monitor : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(CpuUsage.GetCpuUsage());
        }
    }
}
