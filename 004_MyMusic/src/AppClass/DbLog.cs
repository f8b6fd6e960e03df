/*
 * Inserts one row into the Log table from the four given texts and the current server time. Every
 * value is passed as a SQL parameter, not written into the statement text.
 */
using System.Data.SqlClient;
using MyMusic.DBUtility;

namespace MyMusic.AppClass
{
    /// <summary>
    /// 后台操作日志(表 Log)
    /// </summary>
    public class DbLog
    {
        public static void Add(string Action, string Result, string UserName, string Remark)
        {
            DbHelperSQL.ExecuteSql("Insert Into [Log]([Action],Result,UserName,Remark,CreateDate) Values(@Action,@Result,@UserName,@Remark,@CreateDate)",
                new SqlParameter("@Action", Action),
                new SqlParameter("@Result", Result),
                new SqlParameter("@UserName", UserName),
                new SqlParameter("@Remark", Remark),
                new SqlParameter("@CreateDate", System.DateTime.Now));
        }
    }
}
