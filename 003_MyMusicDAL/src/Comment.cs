/*
 * Deletes one Comment row by its ID column through DbHelperSQL.ExecuteSql, passing the ID as a
 * typed int parameter. The affected-row count is discarded, so deleting an ID that does not exist
 * passes silently.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Comment
	/// </summary>
	public class Comment
	{
		public Comment()
		{}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Comment ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

	}
}
