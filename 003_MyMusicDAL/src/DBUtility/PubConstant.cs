/*
 * Supplies application settings; values written at run time through SetAppSetting override those
 * in ConfigurationManager.AppSettings for the rest of the app domain. ConnectionString is rebuilt
 * from these settings on every read and decrypted with DESEncrypt when ConStringEncrypt asks for
 * it. DbHelperSQL reads it for each new connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace MyMusic.DBUtility
{
    /// <summary>
    /// 公共设置
    /// </summary>
    public class PubConstant
    {
        /// <summary>
        /// 运行中改写的设置，web.config 重新加载前以此为准
        /// </summary>
        private static readonly Dictionary<string, string> changedSettings = new Dictionary<string, string>();

        /// <summary>
        /// 数据库连接字符串，每次从设置中读取
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                string _connectionString = GetAppSetting("ConnectionString");
                string ConStringEncrypt = GetAppSetting("ConStringEncrypt");
                // Only the exact, case-sensitive string "true" turns on decryption; "True" or a
                // missing key leaves the value as read.
                if (ConStringEncrypt == "true")
                {
                    _connectionString = DESEncrypt.Decrypt(_connectionString);
                }
                return _connectionString;
            }
        }

        /// <summary>
        /// 读取 appSettings 的值
        /// </summary>
        public static string GetAppSetting(string key)
        {
            // The lock guards the shared dictionary against concurrent SetAppSetting calls. A key
            // with no override falls through to the config file, where an absent key gives null.
            lock (changedSettings)
            {
                string value;
                if (changedSettings.TryGetValue(key, out value))
                    return value;
            }
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 改写 appSettings 的值（本应用程序域内立即生效）
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            lock (changedSettings)
            {
                // Replaces any earlier override for the same key.
                changedSettings[key] = value;
            }
        }
    }
}
