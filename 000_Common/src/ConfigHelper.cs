using System;
using System.IO;
using System.Web;
using System.Xml;
using MyMusic.DBUtility;

namespace Common
{
    /// <summary>
    /// web.config 操作类
    /// </summary>
    public sealed class ConfigHelper
    {
        /// <summary>
        /// 得到AppSettings中的配置字符串，无此项时为空字符串
        /// </summary>
        public static string GetConfigValue(string key)
        {
            string value = PubConstant.GetAppSetting(key);
            return value == null ? "" : value;
        }

        /// <summary>
        /// 得到AppSettings中的配置整数，无此项或非整数时为0
        /// </summary>
        public static int GetConfigInt(string key)
        {
            int result;
            int.TryParse(GetConfigValue(key), out result);
            return result;
        }

        /// <summary>
        /// 写入站点 web.config 的 AppSettings 项；本次请求起即按新值读取
        /// </summary>
        public static void SetWebConfigValue(string key, string value)
        {
            string path = Path.Combine(HttpRuntime.AppDomainAppPath, "web.config");
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNode appSettings = doc.SelectSingleNode("/configuration/appSettings");
            if (appSettings == null)
            {
                appSettings = doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
            }
            XmlElement element = null;
            foreach (XmlNode node in appSettings.SelectNodes("add"))
            {
                if (((XmlElement)node).GetAttribute("key") == key)
                {
                    element = (XmlElement)node;
                    break;
                }
            }
            if (element == null)
            {
                element = doc.CreateElement("add");
                element.SetAttribute("key", key);
                appSettings.AppendChild(element);
            }
            element.SetAttribute("value", value);
            doc.Save(path);
            // web.config 重新加载之前，已加载的设置仍是旧值
            PubConstant.SetAppSetting(key, value);
        }
    }
}
