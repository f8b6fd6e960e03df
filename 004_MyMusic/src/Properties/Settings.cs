/*
 * Gives one shared Settings instance whose upload service address is read through ConfigHelper on
 * every property access, not stored.
 */
using Common;

namespace MyMusic.Properties
{
    /// <summary>
    /// 站点设置：上传服务地址取 appSettings 的 WebReference.UploadService
    /// </summary>
    internal sealed class Settings
    {
        private static Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public string MyMusic_UploadService_UploadService
        {
            get { return ConfigHelper.GetConfigValue("WebReference.UploadService"); }
        }
    }
}
