/*
 * Static helpers for front-end pages: reading a request value, paging through sp_PageView with a
 * separate count, merging NVelocity templates from the site root, matching member pages that skip
 * login, turning line breaks into <br />, downloading a URL as text, and finding a character's
 * pinyin initial. The request-based helpers need a current HttpContext.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Commons.Collections;
using NVelocity;
using NVelocity.App;
using NVelocity.Context;

namespace MyMusic.AppClass
{
    /// <summary>
    /// 前台公用方法
    /// </summary>
    public class Utility
    {
        #region 取请求参数
        /// <summary>
        /// 取 QueryString 或表单中的参数,没有时返回空串
        /// </summary>
        public static string GetRequest(string name)
        {
            HttpRequest request = HttpContext.Current.Request;
            string value = request.QueryString[name];
            // The query string wins when both carry the name, and the form is read only when the
            // query string lacks it.
            if (value == null) value = request.Form[name];
            return value == null ? "" : value;
        }
        #endregion

        #region 分页
        /// <summary>
        /// 分页存储过程 sp_PageView 取第 PageCurrent 页
        /// </summary>
        /// <param name="tbname">表名</param>
        /// <param name="FieldKey">主键字段</param>
        /// <param name="PageCurrent">当前页码</param>
        /// <param name="PageSize">每页大小</param>
        /// <param name="FieldShow">输出字段</param>
        /// <param name="FieldOrder">排序字段</param>
        /// <param name="Where">查询条件</param>
        /// <param name="RecordCount">记录总数</param>
        /// <param name="PageCount">总页数</param>
        public static DataSet function_PageView(string tbname, string FieldKey, int PageCurrent, int PageSize, string FieldShow, string FieldOrder, string Where, out int RecordCount, out int PageCount)
        {
            RecordCount = 0;
            PageCount = 0;
            SqlParameter[] parameters = {
                    new SqlParameter("@tbname", SqlDbType.NVarChar),
                    new SqlParameter("@FieldKey", SqlDbType.NVarChar),
                    new SqlParameter("@PageCurrent", SqlDbType.Int, 4),
                    new SqlParameter("@PageSize", SqlDbType.Int, 4),
                    new SqlParameter("@FieldShow", SqlDbType.NVarChar),
                    new SqlParameter("@FieldOrder", SqlDbType.NVarChar),
                    new SqlParameter("@Where", SqlDbType.NVarChar),
                    new SqlParameter("@RecordCount", SqlDbType.Int, 4)};
            parameters[0].Value = tbname;
            parameters[1].Value = FieldKey;
            parameters[2].Value = PageCurrent;
            parameters[3].Value = PageSize;
            parameters[4].Value = FieldShow;
            parameters[5].Value = FieldOrder;
            parameters[6].Value = Where;
            // RecordCount is still 0 here. The returned total comes from the separate Count query
            // below, not from this parameter.
            parameters[7].Value = RecordCount;
            DataSet ds = MyMusic.DBUtility.DbHelperSQL.RunProcedure("sp_PageView", parameters, "sp_PageView");
            // Where is joined after the keyword, so it must be a non-empty condition, such as 1=1
            // to count every row.
            RecordCount = int.Parse(MyMusic.DBUtility.DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where).Tables[0].Rows[0][0].ToString());
            // This is ceiling division: 25 records at PageSize 10 give (25+9)/10 = 3 pages, and 0
            // records give 0 pages. A PageSize of 0 throws DivideByZeroException.
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }
        #endregion

        #region 模板
        /// <summary>
        /// 用站点根目录下的模板(UTF-8,Do_Templets 以此保存)合并 context
        /// </summary>
        public static string TempMerge(IContext context, string templetPath)
        {
            // Every call builds and initializes a new engine rooted at the site root. templetPath
            // is therefore relative to that root, like the /templets/{SiteStyle}/bang.html path
            // that CreateHtml passes.
            VelocityEngine velocity = new VelocityEngine();
            ExtendedProperties props = new ExtendedProperties();
            props.AddProperty("resource.loader", "file");
            props.AddProperty("file.resource.loader.path", HttpContext.Current.Server.MapPath("/"));
            props.AddProperty("input.encoding", "utf-8");
            props.AddProperty("output.encoding", "utf-8");
            velocity.Init(props);
            Template vt = velocity.GetTemplate(templetPath);
            StringWriter writer = new StringWriter();
            vt.Merge(context, writer);
            return writer.ToString();
        }
        #endregion

        #region 会员页
        /// <summary>
        /// /member 下不需会员登录的页面
        /// </summary>
        public static bool IsEliminatePage(string fileName)
        {
            string[] pages = { "login.aspx", "reg.aspx" };
            // Only the file name is lower-cased, so Login.ASPX matches but a path such as
            // member/login.aspx does not.
            return Array.IndexOf(pages, fileName.ToLower()) != -1;
        }
        #endregion

        #region 评论内容
        /// <summary>
        /// 评论内容按行显示
        /// </summary>
        public static string ReplaceContent(string content)
        {
            // The \r\n pair is replaced first, so a Windows line break becomes one <br /> instead
            // of leaving a stray \r.
            return content.Replace("\r\n", "<br />").Replace("\n", "<br />");
        }
        #endregion

        #region 取网页
        /// <summary>
        /// 取网址的内容,按 encoding 解码; 取不到时返回空串
        /// </summary>
        public static string GetURL(string url, string encoding)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Only WebException is caught. An unknown encoding name makes GetEncoding
                    // throw ArgumentException to the caller.
                    return Encoding.GetEncoding(encoding).GetString(client.DownloadData(url));
                }
            }
            catch (WebException)
            {
                return "";
            }
        }
        #endregion

        #region 拼音首字母
        /// <summary>
        /// 汉字的拼音首字母(GB2312 一级汉字按区位划分); 英文字母、数字原样返回, 其他返回 "*"
        /// </summary>
        public static string GetPYChar(string c)
        {
            byte[] array = Encoding.GetEncoding("gb2312").GetBytes(c);
            if (array.Length == 0) return "*";
            // Only the first byte of c counts: "ab" gives "a" and "7" gives "7". A character
            // GB2312 cannot encode becomes '?' and gives "*".
            if (array[0] < 0x80) return char.IsLetterOrDigit((char)array[0]) ? ((char)array[0]).ToString() : "*";
            if (array.Length < 2) return "*";
            // The two bytes form one big-endian code, and the first bound it falls below picks the
            // letter at the same index, so bounds and letters must both stay 23 long. For example,
            // bytes 0xB0 and 0xA1 give 0xB0A1, which is below bounds[0], so the result is "a".
            int i = array[0] * 256 + array[1];
            int[] bounds = { 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
                             0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
            string letters = "abcdefghjklmnopqrstwxyz";
            if (i < 0xB0A1) return "*";
            for (int n = 0; n < bounds.Length; n++)
            {
                if (i < bounds[n]) return letters[n].ToString();
            }
            return "*";
        }
        #endregion
    }
}
