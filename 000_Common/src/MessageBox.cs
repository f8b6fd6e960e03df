/*
 * Builds inline script blocks that show an alert and then navigate. One version makes the parent
 * window navigate and is returned as a string. The other makes the current window navigate and is
 * written straight into the page's response. Both pass the message and URL through ToJs so they
 * sit inside single-quoted JavaScript string literals.
 */
using System;
using System.Web.UI;

namespace Common
{
    /// <summary>
    /// 显示消息提示对话框
    /// </summary>
    public class MessageBox
    {
        /// <summary>
        /// 返回提示并使父窗口跳转到指定页面的脚本
        /// </summary>
        public static string ShowMsgJumpPrt(string msg, string url)
        {
            return "<script language=\"javascript\">alert('" + ToJs(msg) + "');parent.location.href='" + ToJs(url) + "';</script>";
        }

        /// <summary>
        /// 在页面中输出提示并跳转到指定页面的脚本
        /// </summary>
        public static void ShowAndRedirect(Page page, string msg, string url)
        {
            page.Response.Write("<script language=\"javascript\">alert('" + ToJs(msg) + "');window.location.href='" + ToJs(url) + "';</script>");
        }

        private static string ToJs(string str)
        {
            // Backslashes are doubled before quotes are escaped, because the other order would
            // also double the backslash added before each quote; example: it's becomes it\'s.
            return str.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
