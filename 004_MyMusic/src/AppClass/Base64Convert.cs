/*
 * Static helpers that convert text to and from Base64 through Encoding.Default, the system's
 * default code page. A string round-trips only when both calls run under the same default
 * encoding.
 */
using System;
using System.Text;

namespace MyMusic.AppClass
{
    public class Base64Convert
    {
        #region Base64编码
        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Base64Encode(string str)
        {
            byte[] b = Encoding.Default.GetBytes(str);
            return Convert.ToBase64String(b);
        }
        #endregion

        #region Base64解码
        /// <summary>
        /// Base64解码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Base64Decode(string str)
        {
            // Input that is not valid Base64 throws FormatException.
            byte[] b = Convert.FromBase64String(str);
            return Encoding.Default.GetString(b);
        }
        #endregion
    }
}
