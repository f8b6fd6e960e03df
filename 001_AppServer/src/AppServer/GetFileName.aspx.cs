/*
 * Writes the current local time, to the millisecond, into the response as a "&filename=" value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AppServer
{
    public partial class GetFileName :Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write("&filename=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
        }
    }
}
