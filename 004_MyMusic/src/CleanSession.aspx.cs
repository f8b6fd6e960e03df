/*
 * Logs a visitor out by clearing session values and then sending the browser to /index.html. A
 * "user" value of "admin", in any letter case, clears only the three admin keys; any other value,
 * or no value, nulls every session entry.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MyMusic
{
    public class CleanSession : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["user"] != null)
            {
                string userType = Request.QueryString["user"].ToString().ToLowerInvariant();
                if (userType == "admin")
                {
                    Session["KEN_AdminID"] = null;
                    Session["KEN_AdminName"] = null;
                    Session["VALNOREX_AdminPM"] = null;
                }
                else
                {
                    // Assigning null by index keeps each key, so Session.Count stays the same and
                    // the loop reaches every entry.
                    for (int i = 0; i < Session.Count; i++)
                    {
                        Session[i] = null;
                    }
                }
                Response.Redirect("/index.html");
            }
            else
            {
                for (int i = 0; i < Session.Count; i++)
                {
                    Session[i] = null;
                }
                Response.Redirect("/index.html");
            }
        }
    }
}
