/*
 * Writes the value returned by CpuUsage.GetCpuUsage as the raw response body of each request.
 */
using System;
using Common;
using System.Web.UI;

namespace MyMusic.ManageMent.AjaxAction
{
    public partial class Monitor : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(CpuUsage.GetCpuUsage());
        }
    }
}
