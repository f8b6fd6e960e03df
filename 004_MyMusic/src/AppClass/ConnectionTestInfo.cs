/*
 * Reports whether a SQL Server connection string can be opened: it opens and disposes a
 * connection, and any exception, including one from a malformed string, gives false.
 */
using System;
using System.Data.SqlClient;

namespace MyMusic.AppClass
{
    /// <summary>
    /// 安装时测试数据库连接
    /// </summary>
    public class ConnectionTestInfo
    {
        /// <summary>
        /// 连接串能否打开
        /// </summary>
        public static bool ConnectionTest(string connectionString)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
