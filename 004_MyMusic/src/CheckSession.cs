/*
 * An HTTP module that checks every .aspx request once session state is available and stops the
 * request before the page runs when access is not allowed. URLs containing "/management" (except
 * checklogin.aspx) need KEN_AdminID in session, and the manager name is then loaded once from the
 * Manager table into KEN_AdminName. URLs containing "/member" need a "User" cookie with an Uname
 * value, unless Utility.IsEliminatePage excludes the file name. A cookie whose IsOnl value is "0"
 * gets an inline permission notice instead of the page. A failed check writes a message,
 * optionally with a redirect script, and ends the response.
 */
using System;
using System.Web;
using System.Data;
using System.Text;
using MyMusic.DBUtility;
using System.Data.SqlClient;
using MyMusic.AppClass;

namespace MyMusic
{
	/// <summary>
	///CheckSession 的摘要说明
	/// </summary>
    public class CheckSession : System.Web.IHttpModule
    {
        public CheckSession()
        {
        }

        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            // AcquireRequestState is the earliest point at which app.Session is populated, so the
            // session checks below cannot run in an earlier event.
            context.AcquireRequestState += new System.EventHandler(context_AcquireRequestState);
        }

        private void context_AcquireRequestState(object source, EventArgs e)
        {
            HttpApplication app = (System.Web.HttpApplication)source;
            HttpRequest request = app.Context.Request;
            // Lower-casing the whole URL makes every IndexOf test below case-insensitive, so
            // "/ManageMent" still matches "/management".
            string url = request.Url.AbsoluteUri.ToLower();
            // Takes the last path segment, e.g. "/Member/List.aspx" gives "list.aspx", for the
            // member exclusion check.
            string fileName = request.Url.AbsolutePath.Substring(request.Url.AbsolutePath.LastIndexOf("/") + 1).ToLower();
            string returnurl = url;
            HttpResponse response = app.Context.Response;
            string loginMessage = "未登录或登陆超时，为了您的帐号安全，请重新登录";
            // This is a substring test on the full URL, query string included, so requests for
            // static files are never checked.
            if (url.IndexOf(".aspx") != -1)
            {

                // checklogin.aspx is exempt so that the login handler can run before any admin
                // session exists.
                if (url.IndexOf("/management") != -1 && url.IndexOf("/checklogin.aspx") == -1)
                {
                    if (app.Session["KEN_AdminID"] != null)
                    {
                        // The name is fetched only when it is missing, so the database is queried
                        // once per session; if the ID has no Manager row, Rows[0] throws.
                        if (app.Session["KEN_AdminName"] == null)
                        {
                            DataSet ds = DbHelperSQL.Query("Select Top 1 ID,ManagerName From [Manager] Where ID='" + app.Session["KEN_AdminID"].ToString().Replace("'", "''") + "'");
                            app.Session["KEN_AdminName"] = ds.Tables[0].Rows[0]["ManagerName"].ToString();
                            ds.Dispose();
                        }

                    }
                    else
                    {
                        returnurl = returnurl.Substring(0, returnurl.IndexOf("/management")) + "/ManageMent/Login.html";
                        // URLs containing "lm_" or "top.aspx" get only the plain text message; all
                        // other URLs also get the redirect script in front of it.
                        if (url.IndexOf("lm_") == -1 && url.IndexOf("top.aspx") == -1)
                            response.Write(Common.MessageBox.ShowMsgJumpPrt(loginMessage, returnurl));
                        response.Write(loginMessage);
                        // End stops the pipeline here, so the requested page never executes.
                        response.End();
                    }
                }
                if (url.IndexOf("/member") != -1 && !Utility.IsEliminatePage(fileName))
                {
                    if (request.Cookies["User"] != null && request.Cookies["User"]["Uname"] != null)
                    {
                        // Any value other than "0", including a missing IsOnl key, lets the page
                        // load.
                        if (request.Cookies["User"]["IsOnl"] == "0")
                        {
                            StringBuilder sbb = new StringBuilder();
                            sbb.Append("<div style=\"border: #a2bec9 1px solid; background-color: #f2fafd; margin: 10px 10px;");
                            sbb.Append(" padding: 5px; width: 735px\">");
                            sbb.Append("<table>");
                            sbb.Append(" <tr>");
                            sbb.Append(" <td>");
                            sbb.Append(" <span style=\"padding: 0px 5px 0px 5px\">");
                            sbb.Append("<img src=\"images/Info2.gif\" alt=\"重要提示！\" /></span></td>");
                            sbb.Append("<td>");
                            sbb.Append("<span style=\"padding: 0px 5px 0px 5px;font-size:12px\"><b>您没有足够的权限浏览该页面！</b>请<a href=\"javascript:window.history.go(-1);\">返回上一个页面</a>或<a href=\"../Member/default.aspx?a=logout\" target=\"_parent\">退出系统</a></span>");
                            sbb.Append("</td>");
                            sbb.Append("</tr>");
                            sbb.Append("</table>");
                            sbb.Append("</div>");
                            response.Write(sbb.ToString());
                            response.End();
                        }
                    }
                    else
                    {
                        // Uses the same prefix trimming as the management branch, but sends the
                        // user to the site root Default.aspx.
                        returnurl = returnurl.Substring(0, returnurl.IndexOf("/member")) + "/Default.aspx";
                        if (url.IndexOf("lm_") == -1 && url.IndexOf("top.aspx") == -1)
                            response.Write(Common.MessageBox.ShowMsgJumpPrt(loginMessage, returnurl));
                        response.Write(loginMessage);
                        response.End();
                    }
                }
            }

        }
    }
}
