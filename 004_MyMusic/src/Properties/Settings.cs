using System.Configuration;

namespace MyMusic.Properties
{
    /// <summary>
    /// 站点设置：上传服务地址取 appSettings 的 WebReference.UploadService，未配置时为本机 AppServer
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
            get
            {
                string url = ConfigurationManager.AppSettings["WebReference.UploadService"];
                return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8081/UploadService.asmx" : url;
            }
        }
    }
}
