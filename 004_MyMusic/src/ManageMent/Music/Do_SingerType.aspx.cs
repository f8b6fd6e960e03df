/*
 * Admin form to add, edit or delete a singer type. Query parameter "a" picks the mode and "id"
 * picks the row. On first load, "edit" fills the form through BindData, "del" deletes at once and
 * redirects to the list with a script, and "add" shows placeholder text. On submit, Button2_Click
 * calls Edit when the action is "edit" and Add otherwise. Both save paths end with an alert script
 * that returns to Admin_SingerType.aspx.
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

namespace MyMusic.ManageMent.Music
{
    public partial class Do_SingerType : System.Web.UI.Page
    {
        /// <summary>
        /// Row key from "id"; stays 0 when absent.
        /// </summary>
        private int nID = 0;
        /// <summary>
        /// Null when "a" is missing, which makes Button2_Click take the Add path.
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
                // With no action, the form shows the auto-number placeholder and the current time.
                txtConsumeID.Text = "此编号将由系统自动生成";
                txtActDAT.Text = System.DateTime.Now.ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                nID = System.Convert.ToInt32(Request.QueryString["id"].ToString());
                // Set only on first load, so a value posted back in txtConsumeID is not
                // overwritten before Edit reads it.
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
                    SingerType bll = new SingerType();
                    bll.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_SingerType.aspx');</script>");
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
            SingerType bll = new SingerType();
            // txtConsumeID receives SingerTypeID here, and Edit later reads it back from the box.
            MyMusic.Model.SingerType model = bll.GetModel(nID);
            this.txtSubject.Text = model.SingerTypeName;
            this.txtSortCode.Text = model.SortNum.ToString();
            this.txtConsumeID.Text = model.SingerTypeID.ToString();
        }

        //修改
        protected void Edit()
        {
            SingerType bll = new SingerType();
            MyMusic.Model.SingerType model = new MyMusic.Model.SingerType();
            model.SingerTypeName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            model.SortNum = Convert.ToInt32(txtSortCode.Text.Trim());
            // The type number is taken from the text box, so a non-numeric entry makes
            // Convert.ToInt32 throw; nID chooses which row is updated.
            model.SingerTypeID = Convert.ToInt32(txtConsumeID.Text.Trim());
            model.ID = nID;
            bll.Update(model);

            Response.Write("<script>alert('修改成功');window.location.replace('Admin_SingerType.aspx');</script>");
        }
        //新增
        protected void Add()
        {
            MyMusic.BLL.SingerType bll = new MyMusic.BLL.SingerType();
            MyMusic.Model.SingerType model = new MyMusic.Model.SingerType();
            model.SingerTypeName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            model.SortNum = Convert.ToInt32(txtSortCode.Text.Trim());
            // A new SingerTypeID is produced by GenCode from the table and column names, not
            // entered by the user.
            model.SingerTypeID = Convert.ToInt32(Common.Utils.GenCode("SingerType", "SingerTypeID"));
            bll.Add(model);
            Response.Write("<script>alert('添加成功');window.location.replace('Admin_SingerType.aspx');</script>");
        }

        /// <summary>
        /// action is read from the query string again on every request, so the postback keeps the
        /// mode of the URL.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (action == "edit") Edit();
            else Add();
        }
    }
}
