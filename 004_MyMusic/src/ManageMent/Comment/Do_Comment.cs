/*
 * Deletes one comment when the page is requested with a=del and an id, then shows an alert and
 * replaces the location with Admin_Comment.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MyMusic.ManageMent.Comment
{
	/// <summary>
	///Do_Comment 的摘要说明
	/// </summary>
    public class Do_Comment : System.Web.UI.Page
    {
        private int nID;
        private string action;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                this.action = Request.QueryString["a"].Trim();
            }
            if (Request.QueryString["id"] != null)
            {
                // Convert.ToInt32 throws on non-numeric text; when id is absent, nID stays 0 and
                // is still passed to Delete.
                this.nID = System.Convert.ToInt32(Request.QueryString["id"].ToString());
            }
            if (!IsPostBack)
            {
                // Any other action, or no action, produces an empty response.
                if (this.action == "del")
                {
                    MyMusic.BLL.Comment Comment = new MyMusic.BLL.Comment();
                    Comment.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Comment.aspx');</script>");
                }
            }
        }
    }
}
