/*
 * Collects unrelated helpers: quote doubling for text placed in SQL literals, an MD5 hex digest,
 * next-number generation through DbHelperSQL.GetMaxID, the client address from the current
 * request, and a name for a numeric language code. GetRealIP reads HttpContext.Current, so it
 * works only while a request is being handled.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using MyMusic.DBUtility;

namespace Common
{
    /// <summary>
    /// 工具类
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 检测SQL字符串：单引号转为两个单引号，null 转为空字符串
        /// </summary>
        public static string ChkSQL(string str)
        {
            // Example: O'Brien becomes O''Brien, which SQL reads back as one quote inside a quoted
            // literal.
            return (str == null) ? "" : str.Replace("'", "''");
        }

        /// <summary>
        /// MD5 加密(UTF-8)，返回32位小写十六进制字符串
        /// </summary>
        public static string MD5(string str)
        {
            // Each of the 16 hash bytes is written as two lowercase hex digits; "x2" pads values
            // below 16 with a leading zero, giving 32 characters.
            byte[] b = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder ret = new StringBuilder();
            foreach (byte x in b)
            {
                ret.Append(x.ToString("x2"));
            }
            return ret.ToString();
        }

        /// <summary>
        /// 生成编号：该表该字段的最大值加1，无数据时为1
        /// </summary>
        public static string GenCode(string tableName, string fieldName)
        {
            // GetMaxID takes the field name first and the table name second, the reverse of this
            // method's parameters.
            return DbHelperSQL.GetMaxID(fieldName, tableName).ToString();
        }

        /// <summary>
        /// 得到客户端真实IP(经代理时取 X-Forwarded-For 的第一项)
        /// </summary>
        public static string GetRealIP()
        {
            HttpRequest request = HttpContext.Current.Request;
            string ip = request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(ip))
            {
                // The header can list several comma-separated hops; for "client, proxy1, proxy2"
                // this returns "client".
                return ip.Split(',')[0].Trim();
            }
            // Without the header, the address of the direct peer is used.
            return request.UserHostAddress;
        }

        /// <summary>
        /// 得到语种名称
        /// </summary>
        public static string GetLanguage(int nLanguage)
        {
            // Codes 1 to 5 map to named languages; any other value, including 0, gives the label
            // for other.
            switch (nLanguage)
            {
                case 1: return "国语";
                case 2: return "粤语";
                case 3: return "英语";
                case 4: return "日语";
                case 5: return "韩语";
                default: return "其他";
            }
        }
    }
}
