/*
 * Backs up and restores the SQL Server database named by the shared connection string, running
 * T-SQL BACKUP or RESTORE from master. Each method opens its own connection, binds the database
 * name and a disk path as parameters, and runs a single batch.
 */
using System;
using MyMusic.DBUtility;
using System.Data.SqlClient;

namespace MyMusic.DAL
{
   public class BackUpDb
    {
        /// <summary>
        /// 备份数据库
        /// </summary>
        public string  DoBackUp(string path)
        {
            // The name holds only the current date, so a second backup on the same day writes to
            // the same file, and WITH INIT replaces the backup sets already in it.
            string fileName = "music_" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".bak";
            SqlConnection con = new SqlConnection(PubConstant.ConnectionString);
            SqlCommand cmd = new SqlCommand("use master;backup database @name to disk=@path WITH INIT;", con);
            con.Open();
            path += "\\" + fileName;
            // con.Database is the opened connection's initial catalog. It is bound as a parameter,
            // so the batch's switch to master does not change which database is backed up.
            cmd.Parameters.AddWithValue("@name", con.Database);
            cmd.Parameters.AddWithValue("@path", path);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (System.Data.DataException ex)
            {
                throw new System.Data.DataException(ex.Message, ex);
            }
            finally
            {
                cmd.Dispose();
                con.Close();
            }
            return fileName;
        }
        /// <summary>
        /// 恢复数据
        /// </summary>
        public string DoRest(string path)
        {
            SqlConnection con = new SqlConnection(PubConstant.ConnectionString);
            SqlCommand cmd = new SqlCommand("use master;restore database @name from disk=@path WITH REPLACE ;", con);
            // A restore needs the target database free of other sessions, so idle pooled
            // connections for this connection string are dropped first.
            SqlConnection.ClearPool(con);   //关闭连接池中的空闲连接，恢复需要独占数据库
            con.Open();
            cmd.Parameters.AddWithValue("@name", con.Database);
            cmd.Parameters.AddWithValue("@path", path);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (System.Data.DataException ex)
            {
                throw new System.Data.DataException(ex.Message, ex);
            }
            finally
            {
                cmd.Dispose();
                con.Close();
            }
            // Returns the path as given, whereas DoBackUp returns only the file name without its
            // folder.
            return path;
        }
    }
}
