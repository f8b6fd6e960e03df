/*
 * Checks an admin login post and signs the manager in. The code runs in order: it requires
 * non-empty UN, PS and VC fields, then compares VC against the code held in Session["SSVC"] and
 * removes that code from the session. It then looks up a matching Manager row using the name and
 * the Common.Utils.MD5 value of the password. On a match it stores the manager's ID and name in
 * the session, records the login time and IP, writes a log entry and redirects to Frame.html.
 * Every failure shows a message and sends the user back through GetReturnUrl.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MyMusic.DBUtility;
using MyMusic.BLL;
using Common;
using MyMusic.AppClass;
namespace MyMusic.ManageMent
{
    public partial class CheckLogin : System.Web.UI.Page
    {
        public string ActionString = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The ?? "" turns a missing form field into an empty string, so an absent field gets
            // the same message as a blank one and does not throw a NullReferenceException.
            if ((Request.Form["UN"] ?? "").Trim() == "" || (Request.Form["PS"] ?? "").Trim() == "")
            {
                MessageBox.ShowAndRedirect(this, "用户名或密码不能为空，请重新登陆", GetReturnUrl());
                return;
            }
            if ((Request.Form["VC"] ?? "").Trim() == "")
            {
                MessageBox.ShowAndRedirect(this, "验证码错误，请重新登陆", GetReturnUrl());
                return;
            }

            // SSVC is null when the session has no stored code, for example after the session
            // expires. That case falls through to the "invalid code" message at the end.
            if (Session["SSVC"] != null)
            {
                string strUsername = Common.Utils.ChkSQL(Request.Form["UN"].ToString().Trim());
                string strPwd = Common.Utils.MD5(Common.Utils.ChkSQL(Request.Form["PS"].ToString().Trim()));
                string strVeriCode = Common.Utils.ChkSQL(Request.Form["VC"].ToString().Trim()).ToLower();

                if (strVeriCode != Session["SSVC"].ToString().ToLower())
                {
                    MessageBox.ShowAndRedirect(this, "错误的验证码，请重新登陆", GetReturnUrl());
                    return;
                }
                // A wrong code returns above this line, so only a correct code is removed from the
                // session; the next login attempt needs a new code.
                Session.Remove("SSVC");   //验证码只能用一次

                // The password is compared in its hashed form, and Top 1 limits the result to at
                // most one row, which is then read as column 0 = ID and column 1 = ManagerName.
                DataSet objDs = DbHelperSQL.Query("Select Top 1 ID,ManagerName From [Manager] Where ManagerName=@ManagerName And Password=@Password",
                    new SqlParameter("@ManagerName", strUsername),
                    new SqlParameter("@Password", strPwd));

                if (objDs.Tables[0].Rows.Count != 0)
                {
                    //添加session记录
                    Session["KEN_AdminID"] = objDs.Tables[0].Rows[0][0].ToString();
                    Session["KEN_AdminName"] = objDs.Tables[0].Rows[0][1].ToString();

                    //记录最后登录时间和IP
                    string strLastTime = DateTime.Now.ToString();
                    string strLastIP = Request.UserHostAddress;
                    // LastLogin is written as DateTime.Now.ToString(), so the stored text follows
                    // the server's culture format.
                    DbHelperSQL.ExecuteSql("Update [Manager] Set LastLogin=@LastLogin,LastIP=@LastIP Where ID=@ID",
                        new SqlParameter("@LastLogin", strLastTime),
                        new SqlParameter("@LastIP", strLastIP),
                        new SqlParameter("@ID", objDs.Tables[0].Rows[0][0].ToString()));

                    //记录登陆日志
                    DbLog.Add("管理员登录", "成功", objDs.Tables[0].Rows[0][1].ToString(), "");

                    //页面跳转
                    Response.Redirect("./Frame.html");
                }
                else
                {
                    MessageBox.ShowAndRedirect(this, "用户名或密码错误，请重新登陆", GetReturnUrl());
                }
                // Response.Redirect with its default arguments ends the response by throwing
                // ThreadAbortException, so on success this Dispose is not reached; it runs after
                // the failure message.
                objDs.Dispose();
            }
            else
            {
                MessageBox.ShowAndRedirect(this, "验证码无效，请重新登陆", GetReturnUrl());
                return;
            }
        }

        /// <summary>
        /// Returns the page the form was posted from; if the browser sent no Referer header, it
        /// returns this page's own URL.
        /// </summary>
        private string GetReturnUrl()
        {
            if (Request.UrlReferrer != null)
                return Request.UrlReferrer.AbsoluteUri;
            else
                return Request.Url.AbsoluteUri;
        }
    }
}
