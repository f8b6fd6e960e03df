/*
 * Admin page that adds, edits or deletes one Host record, chosen by the query-string action "a"
 * and record "id". On first load it fills the form for "edit", deletes at once and redirects by
 * script for "del", or shows placeholder text for "add" or no action. Button2 then posts back, and
 * Button2_Click saves through the Host business class: Edit for "edit", Add for anything else.
 * Both values are re-read from the query string on every request, postbacks included, because page
 * fields do not survive between requests.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MyMusic.ManageMent.Host
{
	/// <summary>
	///Do_Host 的摘要说明
	/// </summary>
    public class Do_Host : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lblNav;
        protected TextBox txtConsumeID;
        protected TextBox txtSubject;
        protected Label Label1;
        protected TextBox txtDomain;
        protected Label Label2;
        protected CheckBox cbxIsUse;
        protected Label Label3;
        protected TextBox txtActDAT;
        protected Button Button2;
        protected Label lbAdminName;

        private int nID;
        private string action;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                this.action = Request.QueryString["a"].Trim();
            }
            else
            {
                // With no action the form is set up as for add, and Button2_Click will call Add.
                this.txtConsumeID.Text = "此编号将由系统自动生成";
                this.txtActDAT.Text = System.DateTime.Now.ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                // A non-numeric id makes Convert.ToInt32 throw. The id is shown in txtConsumeID,
                // which BindData then overwrites with the HostID for an edit.
                this.nID = System.Convert.ToInt32(Request.QueryString["id"].ToString());
                if (!IsPostBack) this.txtConsumeID.Text = this.nID.ToString();
            }
            if (!IsPostBack)
            {
                if (this.action == "edit")
                {
                    this.BindData();
                }
                if (this.action == "del")
                {
                    MyMusic.BLL.Host Host = new MyMusic.BLL.Host();
                    Host.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Host.aspx');</script>");
                }
                if (this.action == "add")
                {
                    this.txtConsumeID.Text = "此编号将由系统自动生成";
                    this.txtActDAT.Text = System.DateTime.Now.ToString();
                }
                Button2.ToolTip = "提交";
            }
        }
        protected void BindData()
        {
            MyMusic.BLL.Host Host = new MyMusic.BLL.Host();
            MyMusic.Model.Host HostModel = Host.GetModel(this.nID);

            this.txtSubject.Text = HostModel.HostIP;
            this.txtDomain.Text = HostModel.Domain;
            this.txtConsumeID.Text = HostModel.HostID.ToString();
            // The box starts unchecked on first load, so only a true IsUse needs setting.
            if (HostModel.IsUse)
            {
                this.cbxIsUse.Checked = true;
            }
        }

        /// <summary>
        /// Builds a new model from the form rather than loading the stored record. txtConsumeID
        /// must hold a number, the HostID filled in by BindData, or Convert.ToInt32 throws.
        /// </summary>
        protected void Edit()
        {
            MyMusic.BLL.Host Host = new MyMusic.BLL.Host();
            MyMusic.Model.Host HostModel = new MyMusic.Model.Host();
            HostModel.HostIP = Common.Utils.ChkSQL(this.txtSubject.Text.Trim());
            HostModel.Domain = Common.Utils.ChkSQL(this.txtDomain.Text.Trim());
            HostModel.HostID = Convert.ToInt32(txtConsumeID.Text.Trim());
            if (cbxIsUse.Checked)
            {
                HostModel.IsUse = true;
            }
            else
            {
                HostModel.IsUse = false;
            }
            HostModel.ID = nID;
            Host.Update(HostModel);
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Host.aspx');</script>");
        }
        protected void Add()
        {
            MyMusic.BLL.Host Host = new MyMusic.BLL.Host();
            MyMusic.Model.Host HostModel = new MyMusic.Model.Host();
            HostModel.HostIP = Common.Utils.ChkSQL(this.txtSubject.Text.Trim());
            HostModel.Domain = Common.Utils.ChkSQL(this.txtDomain.Text.Trim());
            // The displayed placeholder is ignored and Utils.GenCode supplies the HostID.
            // CreateDate takes the moment of submission, not the time shown in txtActDAT.
            HostModel.HostID = Convert.ToInt32(Common.Utils.GenCode("Host", "HostID"));
            if (cbxIsUse.Checked)
            {
                HostModel.IsUse = true;
            }
            else
            {
                HostModel.IsUse = false;
            }
            HostModel.CreateDate = DateTime.Now;
            Host.Add(HostModel);
            Response.Write("<script>alert('添加成功');window.location.replace('Admin_Host.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Any action other than "edit", including none at all, adds a new record.
            if (this.action == "edit")
                Edit();
            else
                Add();
        }
    }
}
