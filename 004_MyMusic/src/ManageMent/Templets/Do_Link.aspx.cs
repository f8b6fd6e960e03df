/*
 * Admin form to add, edit or delete one site link. "a" selects the mode and "id" the row. On first
 * load, "edit" copies the stored link into the fields, "del" deletes it and redirects with a
 * script to Admin_Link.aspx, whose rows link here, and "add" shows placeholder text. Submitting
 * calls Edit for "edit" and Add for any other action.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common;
using MyMusic.BLL;

namespace MyMusic.ManageMent.Templets
{
    public partial class Do_Link : System.Web.UI.Page
    {
        /// <summary>
        /// Row key from "id"; stays 0 without it.
        /// </summary>
        private int nID = 0;
        /// <summary>
        /// Null when "a" is absent, in which case a submit adds a new link.
        /// </summary>
        private string action;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                action = Request.QueryString["a"].Trim();
            }
            else
            {
                txtConsumeID.Text = "此编号将由系统自动生成";
                txtActDAT.Text = System.DateTime.Now.ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                nID = System.Convert.ToInt32(Request.QueryString["id"].ToString());
                // Set only on first load, so the posted-back LinkID survives until Edit reads it.
                if (!IsPostBack) txtConsumeID.Text = nID.ToString();
            }
            if (!IsPostBack)
            {
                if (action == "edit")
                {
                    BindData();
                }
                if (action == "del")
                {
                    SiteLink bll = new SiteLink();
                    bll.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Link.aspx');</script>");
                }
                if (action == "add")//添加功能
                {
                    txtConsumeID.Text = "此编号将由系统自动生成";
                    txtActDAT.Text = System.DateTime.Now.ToString();
                }
                Button2.ToolTip = "提交";
            }
        }

        protected void BindData()
        {
            SiteLink bll = new SiteLink();
            MyMusic.Model.SiteLink model = bll.GetModel(nID);
            this.txtSubject.Text = model.SiteName;
            this.txtDomain.Text = model.SiteDomian;
            // Edit reads LinkID back from this box, so changing it here changes the stored LinkID.
            this.txtConsumeID.Text = model.LinkID.ToString();
            this.txtActDAT.Text = model.CreateDate.ToString();
        }

        //修改
        protected void Edit()
        {
            SiteLink bll = new SiteLink();
            MyMusic.Model.SiteLink model = new MyMusic.Model.SiteLink();
            // Name and domain pass through ChkSQL before being saved; nID picks the row to update.
            model.SiteName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            model.SiteDomian = Common.Utils.ChkSQL(txtDomain.Text.Trim());
            model.LinkID = Convert.ToInt32(txtConsumeID.Text.Trim());
            model.ID = nID;
            bll.Update(model);
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Link.aspx');</script>");
        }
        //新增
        protected void Add()
        {
            SiteLink bll = new SiteLink();
            MyMusic.Model.SiteLink model = new MyMusic.Model.SiteLink();
            
            model.SiteName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            model.SiteDomian = Common.Utils.ChkSQL(txtDomain.Text.Trim());
            // LinkID comes from GenCode for the SiteLink table, and CreateDate is set only when
            // adding.
            model.LinkID = Convert.ToInt32(Common.Utils.GenCode("SiteLink", "LinkID"));
            model.CreateDate = DateTime.Now;
            bll.Add(model);
            Response.Write("<script>alert('添加成功');window.location.replace('Admin_Link.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Any action other than "edit", including none, creates a new link.
            if (action == "edit") Edit();
            else Add();
        }
    }
}
