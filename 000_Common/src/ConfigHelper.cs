/*
 * Reads and writes appSettings values. GetConfigValue turns a missing key into an empty string,
 * and GetConfigInt builds on it, so a missing or non-numeric value becomes 0. SetWebConfigValue
 * first saves the key into the site's web.config through the configuration API. It then pushes the
 * same value into PubConstant's loaded settings, so later reads through GetConfigValue in the same
 * process see the new value.
 */
using System;
using System.Configuration;
using System.Web.Configuration;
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
            // TryParse leaves result at 0 when parsing fails, so "", "abc" or "12.5" all give 0;
            // its bool return is not needed here.
            int.TryParse(GetConfigValue(key), out result);
            return result;
        }

        /// <summary>
        /// 写入站点 web.config 的 AppSettings 项；本次请求起即按新值读取
        /// </summary>
        public static void SetWebConfigValue(string key, string value)
        {
            // 经配置 API 保存（站点不因此重启：scripts/start.sh 关闭了 Mono 的文件监视）
            Configuration config = WebConfigurationManager.OpenWebConfiguration("~");
            // The indexer gives null for an absent key, which sends a new key to Add and an
            // existing key to an in-place value update.
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            // Modified mode writes back only the settings changed in this configuration object.
            config.Save(ConfigurationSaveMode.Modified);
            // 已加载的设置仍是旧值，此后按新值读取
            PubConstant.SetAppSetting(key, value);
        }
    }
}
