/*
 * Add, edit and delete form for one BangList record, driven by the query string values a (action)
 * and id. On first load, "edit" fills the form from the BLL, "del" deletes the row and sends the
 * browser back to Admin_BangList.aspx by script, and "add" or no action shows placeholder text.
 * The submit button runs Edit when the action is "edit" and Add otherwise. Both save through
 * BangList, regenerate that list's HTML with CreateHtml.MakeBangList and return to the list page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyMusic.BLL;
using Common;
using MyMusic.AppClass;

namespace MyMusic.ManageMent.Music
{
    public partial class Do_BangList : System.Web.UI.Page
    {
       
        /// <summary>
        /// nID and action are read again from the query string on every request, so they are set
        /// before Button2_Click runs on a postback.
        /// </summary>
        private int nID;
        private string action;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                action = Request.QueryString["a"].Trim();
            }
            else
            {
                // Without an action the form starts as a new record, showing placeholder ID text
                // and the current time.
                txtConsumeID.Text = "此编号将由系统自动生成";
                this.txtActDAT.Text = System.DateTime.Now.ToString();
            }

            if (Request.QueryString["id"] != null)
            {
                // Convert.ToInt32 throws on a non-numeric id.
                nID = Convert.ToInt32(Request.QueryString["id"].ToString());
                // Only the first load puts the id in the box; on postback the box keeps the
                // submitted text.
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

                    BangList bang = new BangList();
                    bang.Delete(nID);
                    // The script alerts the user and replaces the location, so the form is not
                    // shown after a delete.
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_BangList.aspx');</script>");
                }
                if (action == "add")
                {
                    txtConsumeID.Text = "此编号将由系统自动生成";
                    this.txtActDAT.Text = System.DateTime.Now.ToString();
                }
                this.Button2.ToolTip = "提交";

            }
        }

        protected void BindData()
        {
            BangList bang = new BangList();
            MyMusic.Model.BangList model = bang.GetModel(nID);
            this.txtSubject.Text = model.BangListName;
            this.txtConsumeID.Text = model.BangListID.ToString();
            this.txtActDAT.Text = model.CreateDate.ToString();
            if (model.InTop)
                this.cbxIsInTop.Checked = true;
        }
        protected void Edit()
        {


            BangList bang = new BangList();
            MyMusic.Model.BangList model = new MyMusic.Model.BangList();
            model.BangListName = Utils.ChkSQL(this.txtSubject.Text.Trim());
            // Edit takes the list ID from the text box, which BindData filled from the stored
            // record, and the row key from nID.
            model.BangListID = Convert.ToInt32(this.txtConsumeID.Text.Trim());
            if (this.cbxIsInTop.Checked)
                model.InTop = true;
            else
                model.InTop = false;
            model.ID = nID;
            bang.Update(model);

            CreateHtml html = new CreateHtml();
            // BangListID was assigned just above, so Value holds the number set there.
            html.MakeBangList(model.BangListID.Value);

            Response.Write("<script>alert('修改成功');window.location.replace('Admin_BangList.aspx');</script>");
        }
        protected void Add()
        {
            BangList bang = new BangList();
            MyMusic.Model.BangList model = new MyMusic.Model.BangList();
            model.BangListName = Utils.ChkSQL(this.txtSubject.Text.Trim());
            // The new list ID is produced by Utils.GenCode from the BangList table's BangListID
            // column.
            model.BangListID = Convert.ToInt32(Common.Utils.GenCode("BangList", "BangListID"));
            if (this.cbxIsInTop.Checked)
                model.InTop = true;
            else
                model.InTop = false;
            model.CreateDate = DateTime.Now;
            bang.Add(model);

            CreateHtml html = new CreateHtml();
            html.MakeBangList(model.BangListID.Value);
            Response.Write("<script>alert('添加成功');window.location.replace('Admin_BangList.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Any action other than "edit", including none, adds a new record.
            if (action == "edit")
                Edit();
            else
                Add();
        }
    }
}
