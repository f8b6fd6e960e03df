/*
 * Fetches the address in the url query value, after URL-decoding it, through Utility.GetURL with
 * the encoding name GB2312, and writes the returned text as the whole response. Without url the
 * response ends with an empty body.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyMusic.AppClass;

namespace MyMusic.ManageMent.AjaxAction
{
    public partial class WebProxy : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["url"] != null)
            {
                string html = Utility.GetURL(Server.UrlDecode(Request.QueryString["url"]), "GB2312");
                Response.Write(html);
                Response.End();
            }
            else
            {
                Response.Write("");
                Response.End();
            }
        }
    }
}
