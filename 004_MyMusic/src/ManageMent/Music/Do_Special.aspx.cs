/*
 * Admin page for one Special record: "edit" loads it into the form and Button2 saves the changes,
 * while "del" deletes it on first load and redirects by script. It follows the same flow as
 * Do_Music but looks records up by row ID and passes every edited field through Utils.ChkSQL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;

namespace MyMusic.ManageMent.Music
{
    public partial class Do_Special : System.Web.UI.Page
    {
        //Admin_Special 的链接传入的是 ID
        private int nID;
        private string action;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                action = Request.QueryString["a"].Trim();
            }
            if (Request.QueryString["id"] != null)
            {
                // A non-numeric id makes Convert.ToInt32 throw. The value is read again on each
                // postback.
                nID = Convert.ToInt32(Request.QueryString["id"].ToString());
            }
            if (!IsPostBack)
            {
                if (action == "edit")
                {
                    BindData();
                }
                if (action == "del")
                {
                    BLL.Special bll = new BLL.Special();
                    bll.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Special.aspx');</script>");
                }
                Button2.ToolTip = "提交";
            }
        }

        protected void BindData()
        {
            BLL.Special bll = new BLL.Special();
            Model.Special model = bll.GetModel(nID);
            this.txtConsumeID.Text = model.SpecialID.ToString();
            this.txtSubject.Text = model.SpecialName;
            this.txtIssue.Text = model.Issue;
            this.txtSpecialStyle.Text = model.SpecialStyle;
            this.txtRemark.Text = model.Remark;
        }

        //修改
        protected void Edit()
        {
            BLL.Special bll = new BLL.Special();
            // Reloading the record keeps the fields the form does not show; only the four edited
            // fields change.
            Model.Special model = bll.GetModel(nID);
            model.SpecialName = Utils.ChkSQL(this.txtSubject.Text.Trim());
            model.Issue = Utils.ChkSQL(this.txtIssue.Text.Trim());
            model.SpecialStyle = Utils.ChkSQL(this.txtSpecialStyle.Text.Trim());
            // Remark alone is not trimmed, so its leading and trailing whitespace is kept.
            model.Remark = Utils.ChkSQL(this.txtRemark.Text);
            bll.Update(model);
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Special.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            if (action == "edit")
                Edit();
        }
    }
}
