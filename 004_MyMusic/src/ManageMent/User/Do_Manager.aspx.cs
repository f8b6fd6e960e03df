/*
 * Admin form that adds, edits or deletes a Manager account. The "a" query value selects the action
 * and "id" identifies the account. On first load, "edit" fills the form through BindData,
 * including the stored password value. "del" deletes the account unless it matches the signed-in
 * admin id held in Session["KEN_AdminID"]. On postback, Button2_Click runs Edit for "edit" and Add
 * for anything else. Both paths pass new passwords through Common.Utils.MD5 before saving.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace MyMusic.ManageMent.User
{
    public partial class Do_Manager : System.Web.UI.Page
    {
        /// <summary>
        /// nID stays 0 without an "id" value; aCtion stays null without an "a" value.
        /// </summary>
        private int nID = 0;
        private string aCtion;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                aCtion = Request.QueryString["a"].Trim();
            }
            else
            {
                txtConsumeID.Text = "此编号将由系统自动生成";
                txtActDAT.Text = System.DateTime.Now.ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                nID = System.Convert.ToInt32(Request.QueryString["id"].ToString());
                // Unlike the other forms, this runs on postbacks too, so the ID box always shows
                // the query id.
                txtConsumeID.Text = nID.ToString();
            }
            if (!IsPostBack)
            {
                if (aCtion == "edit")
                {
                    BindData();
                }
                if (aCtion == "del")
                {
                    MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
                    // Session["KEN_AdminID"] must be set, or ToString throws. The signed-in
                    // admin's own id is refused and the method returns before Delete.
                    if (int.Parse(Session["KEN_AdminID"].ToString()) == nID)
                    {
                        Response.Write("<script>alert('SORRY,您不可以删除自己');window.location.replace('Admin_Manager.aspx');</script>");
                        return;
                    }
                    bll.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Manager.aspx');</script>");
                }
                if (aCtion == "add")//添加功能
                {
                    txtConsumeID.Text = "此编号将由系统自动生成";
                    txtActDAT.Text = System.DateTime.Now.ToString();
                }
                Button2.ToolTip = "提交";
            }
        }

        /// <summary>
        /// Fills the password box with the stored value, which Edit compares against to tell
        /// whether the password changed.
        /// </summary>
        protected void BindData()
        {
            MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
            MyMusic.Model.Manager modle = bll.GetModel(nID);
            this.txtSubject.Text = modle.ManagerName;
            this.txtConsumeID.Text = modle.ID.ToString();
            this.txtActDAT.Text = modle.CreateDate.ToString();
            this.txtPass.Text = modle.PassWord;
        }
        
        //修改
        protected void Edit()
        {
            MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
            MyMusic.Model.Manager modle = new MyMusic.Model.Manager();
            modle.ManagerName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            //对比密码有没有改动
            if (txtPass.Text.Trim() != bll.GetModel(nID).PassWord)
            {
                modle.PassWord = Common.Utils.MD5(txtPass.Text.Trim());
            }
            else
            {
                modle.PassWord = txtPass.Text.Trim();
            }
            // The account to update is chosen by nID; Edit sets no CreateDate, LastLogin or
            // LastIP.
            modle.ID = nID;
            bll.Update(modle);
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Manager.aspx');</script>");
        }
        //新增
        protected void Add()
        {
            MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
            MyMusic.Model.Manager modle = new MyMusic.Model.Manager();

            modle.ManagerName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            modle.PassWord = Common.Utils.MD5(txtPass.Text.Trim());
            modle.CreateDate = DateTime.Now;
            // A new account starts with its last-login time equal to its creation time, and LastIP
            // is taken from the creating request.
            modle.LastLogin = modle.CreateDate;
            modle.LastIP = Common.Utils.GetRealIP();

            bll.Add(modle);
            Response.Write("<script>alert('添加成功');window.location.replace('Admin_Manager.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Only "edit" updates; every other action value adds a new account.
            if (aCtion == "edit") Edit();
            else Add();
        }
    }
}
