/*
 * Admin form for site settings stored through ConfigHelper. On first load it fills the style list
 * from the subdirectories of /templets/ and shows the current site name, licence key, keywords,
 * domain and style. Saving writes each trimmed field back under the same keys. It then reloads the
 * page by script, so the stored values are read again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MyMusic.DBUtility;
using System.Collections.Generic;

namespace MyMusic.ManageMent
{
	/// <summary>
	///Admin_Config 的摘要说明
	/// </summary>
    public class Admin_Config : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lblNav;
        protected TextBox txtSiteName;
        protected Label Label2;
        protected TextBox txtDomain;
        protected Label Label1;
        protected TextBox txtKeywords;
        protected Label Label3;
        protected DropDownList ddlSiteStyle;
        protected Label Label5;
        protected DropDownList ddlUseStatic;
        protected Label Label12;
        protected TextBox txtValidCode;
        protected Label Label6;
        protected Button Button2;
        protected Label lbAdminName;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only a first GET fills the controls. On a postback, PageInit would overwrite what
            // the user typed before SaveConfig reads it.
            if (!IsPostBack)
            {
                PageInit();
            }
        }

        private void PageInit()
        {
            // The list must be filled before SelectedValue is set below, so the configured style
            // can be matched. A stored style with no matching directory makes that assignment
            // throw ArgumentOutOfRangeException.
            List<string> tmplist = Common.FileHelper.GetDirList(Server.MapPath("/templets/"));
            foreach (string s in tmplist)
            {
                ddlSiteStyle.Items.Add(s);
            }
            this.txtSiteName.Text = Common.ConfigHelper.GetConfigValue("SiteName");
            this.txtValidCode.Text = Common.ConfigHelper.GetConfigValue("LicenceKey");
            this.txtKeywords.Text = Common.ConfigHelper.GetConfigValue("SiteKeyWords");
            this.txtDomain.Text = Common.ConfigHelper.GetConfigValue("SiteDomain");
            this.ddlSiteStyle.SelectedValue = Common.ConfigHelper.GetConfigValue("SiteStyle");
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        private void SaveConfig()
        {
            // These keys match those read in PageInit, so each saved value appears in the form on
            // the next load.
            Common.ConfigHelper.SetWebConfigValue("SiteName", txtSiteName.Text.Trim());
            Common.ConfigHelper.SetWebConfigValue("LicenceKey", txtValidCode.Text.Trim());
            Common.ConfigHelper.SetWebConfigValue("SiteKeyWords", txtKeywords.Text.Trim());
            Common.ConfigHelper.SetWebConfigValue("SiteDomain", txtDomain.Text.Trim());
            Common.ConfigHelper.SetWebConfigValue("SiteStyle", ddlSiteStyle.SelectedValue.Trim());
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            SaveConfig();
            // location.replace loads the page again as a fresh GET without a history entry for the
            // POST, so PageInit shows the saved values.
            Response.Write("<script>alert('更新成功');window.location.replace('Admin_Config.aspx');</script>");
        }
    }
}
