/*
 * Builds a new SystemInfo on each call by reading four settings through ConfigHelper. SiteStyle is
 * the folder name under /templets that CreateHtml renders from and Admin_Templets lists.
 */
using Common;

namespace MyMusic.AppClass
{
    /// <summary>
    /// 站点设置(web.config 的 appSettings,由 ManageMent/Admin_Config.aspx 修改)
    /// </summary>
    public class SystemInfo
    {
        public string SiteName { get; set; }
        public string SiteDomain { get; set; }
        public string SiteKeyWords { get; set; }
        public string SiteStyle { get; set; }

        public static SystemInfo GetSystemInfo()
        {
            SystemInfo info = new SystemInfo();
            info.SiteName = ConfigHelper.GetConfigValue("SiteName");
            info.SiteDomain = ConfigHelper.GetConfigValue("SiteDomain");
            info.SiteKeyWords = ConfigHelper.GetConfigValue("SiteKeyWords");
            info.SiteStyle = ConfigHelper.GetConfigValue("SiteStyle");
            return info;
        }
    }
}
