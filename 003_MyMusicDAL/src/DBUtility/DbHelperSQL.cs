/*
 * Static helpers that run SQL text or stored procedures against SQL Server for the DAL classes.
 * Every call builds a new SqlConnection from PubConstant.ConnectionString, so a changed or
 * encrypted setting takes effect on the next call. Each call goes through PrepareCommand, which
 * opens the connection and attaches the parameters. GetSingle normalises scalar results, and
 * Exists and GetMaxID build on it. Query and RunProcedure buffer results into a DataSet and
 * dispose the connection before returning, while ExecuteReader leaves the connection open for the
 * caller to close through the reader.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace MyMusic.DBUtility
{
    /// <summary>
    /// 数据访问基础类(基于SQLServer)
    /// </summary>
    public abstract class DbHelperSQL
    {
        /// <summary>
        /// 得到字段的最大值加1，表中无数据时为1
        /// </summary>
        public static int GetMaxID(string FieldName, string TableName)
        {
            // Worked example: if the largest existing value is 41, the query returns 42. On an
            // empty table MAX yields NULL, and NULL+1 stays NULL; GetSingle maps the DBNull to
            // null, so 1 is returned.
            string strsql = "select max(" + FieldName + ")+1 from " + TableName;
            object obj = GetSingle(strsql);
            if (obj == null)
            {
                return 1;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 是否存在（查询结果的第一个值大于0）
        /// </summary>
        public static bool Exists(string strSql, params SqlParameter[] cmdParms)
        {
            object obj = GetSingle(strSql, cmdParms);
            int cmdresult;
            if (obj == null)
            {
                cmdresult = 0;
            }
            else
            {
                // The first value must parse as an int, as a count(1) result does; any nonzero
                // value, negatives included, makes Exists true.
                cmdresult = int.Parse(obj.ToString());
            }
            return cmdresult != 0;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(PubConstant.ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    PrepareCommand(cmd, connection, SQLString, cmdParms);
                    int rows = cmd.ExecuteNonQuery();
                    // Clearing detaches the SqlParameter objects from this command, because a
                    // parameter can belong to only one command's collection at a time and callers
                    // may reuse the array.
                    cmd.Parameters.Clear();
                    return rows;
                }
            }
        }

        /// <summary>
        /// 执行一条查询，返回第一行第一列（null 或 DBNull 时返回 null）
        /// </summary>
        public static object GetSingle(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(PubConstant.ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    PrepareCommand(cmd, connection, SQLString, cmdParms);
                    object obj = cmd.ExecuteScalar();
                    cmd.Parameters.Clear();
                    // A missing row (null) and a NULL column (DBNull) both come back as null, so
                    // callers test only for null.
                    if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
            }
        }

        /// <summary>
        /// 执行查询，返回SqlDataReader（关闭Reader时关闭连接）
        /// </summary>
        public static SqlDataReader ExecuteReader(string SQLString, params SqlParameter[] cmdParms)
        {
            SqlConnection connection = new SqlConnection(PubConstant.ConnectionString);
            SqlCommand cmd = new SqlCommand();
            try
            {
                PrepareCommand(cmd, connection, SQLString, cmdParms);
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close or dispose the reader to release it. If anything fails before the reader
                // is returned, the catch closes the connection and rethrows.
                SqlDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return myReader;
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(PubConstant.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand();
                PrepareCommand(cmd, connection, SQLString, cmdParms);
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    // The result table is named "ds", and the DAL callers read it as Tables[0].
                    da.Fill(ds, "ds");
                    cmd.Parameters.Clear();
                    return ds;
                }
            }
        }

        /// <summary>
        /// Opens the connection if needed, sets the text as CommandType.Text and copies in the
        /// parameters. The foreach casts each element to SqlParameter, so passing any other
        /// IDataParameter throws InvalidCastException. A null array adds no parameters.
        /// </summary>
        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, string cmdText, IDataParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            cmd.CommandType = CommandType.Text;
            if (cmdParms != null)
            {
                foreach (SqlParameter parameter in cmdParms)
                {
                    // 未赋值的参数按数据库空值传递
                    if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) &&
                        (parameter.Value == null))
                    {
                        // SqlClient does not send a parameter whose Value is null, while DBNull
                        // sends an SQL NULL. This is how a null nullable model property such as
                        // Host.HostID reaches the database.
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
        }

        /// <summary>
        /// 执行存储过程，返回DataSet
        /// </summary>
        /// <param name="storedProcName">存储过程名</param>
        /// <param name="parameters">存储过程参数</param>
        /// <param name="tableName">DataSet结果中的表名</param>
        public static DataSet RunProcedure(string storedProcName, IDataParameter[] parameters, string tableName)
        {
            using (SqlConnection connection = new SqlConnection(PubConstant.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand();
                PrepareCommand(cmd, connection, storedProcName, parameters);
                // PrepareCommand sets CommandType.Text, so this override must come after it for
                // the name to run as a procedure.
                cmd.CommandType = CommandType.StoredProcedure;
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds, tableName);
                    cmd.Parameters.Clear();
                    return ds;
                }
            }
        }
    }
}
