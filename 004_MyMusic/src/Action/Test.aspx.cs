/*
 * Responds to every load by writing only the server's current date.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MyMusic.Action
{
	/// <summary>
	///Test 的摘要说明
	/// </summary>
    public class Test : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // In this custom format, "/" is replaced by the current culture's date separator.
            Response.Write(System.DateTime.Now.ToString("yyyy/MM/dd"));
        }
    }
}
