/*
 * Admin form to add, edit or delete manager accounts. "a" selects the mode and "id" the account.
 * Deletion is refused when the id equals the logged-in manager's id stored in session. Passwords
 * are stored through Utils.MD5. Edit hashes the box value only when it differs from the stored
 * value, so an unchanged password is not hashed a second time.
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
        /// Account id from "id"; stays 0 when absent.
        /// </summary>
        private int nID = 0;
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
                // Unlike the other forms, this runs on postbacks too; Edit uses nID, not this box.
                txtConsumeID.Text = nID.ToString();
            }
            if (!IsPostBack)
            {
                if (action == "edit")
                {
                    BindData();
                }
                if (action == "del")
                {
                    MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
                    // Compares the session's admin id with the target. A missing session entry
                    // makes ToString throw.
                    if (int.Parse(Session["KEN_AdminID"].ToString()) == nID)
                    {
                        Response.Write("<script>alert('SORRY,您不可以删除自己');window.location.replace('Admin_Manager.aspx');</script>");
                        return;
                    }
                    bll.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Manager.aspx');</script>");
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
            MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
            MyMusic.Model.Manager model = bll.GetModel(nID);
            this.txtSubject.Text = model.ManagerName;
            this.txtConsumeID.Text = model.ID.ToString();
            this.txtActDAT.Text = model.CreateDate.ToString();
            // The box holds the stored password value, which Edit compares with what is submitted.
            this.txtPass.Text = model.PassWord;
        }
        
        //修改
        protected void Edit()
        {
            MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
            MyMusic.Model.Manager model = new MyMusic.Model.Manager();
            model.ManagerName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            //对比密码有没有改动
            if (txtPass.Text.Trim() != bll.GetModel(nID).PassWord)
            {
                model.PassWord = Common.Utils.MD5(txtPass.Text.Trim());
            }
            else
            {
                model.PassWord = txtPass.Text.Trim();
            }
            model.ID = nID;
            bll.Update(model);
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Manager.aspx');</script>");
        }
        //新增
        protected void Add()
        {
            MyMusic.BLL.Manager bll = new MyMusic.BLL.Manager();
            MyMusic.Model.Manager model = new MyMusic.Model.Manager();

            model.ManagerName = Common.Utils.ChkSQL(txtSubject.Text.Trim());
            // New passwords are always hashed. LastLogin starts equal to CreateDate, and LastIP
            // comes from GetRealIP.
            model.PassWord = Common.Utils.MD5(txtPass.Text.Trim());
            model.CreateDate = DateTime.Now;
            model.LastLogin = model.CreateDate;
            model.LastIP = Common.Utils.GetRealIP();

            bll.Add(model);
            Response.Write("<script>alert('添加成功');window.location.replace('Admin_Manager.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Without "a=edit", a submit creates a new account.
            if (action == "edit") Edit();
            else Add();
        }
    }
}
