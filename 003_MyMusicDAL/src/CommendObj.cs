/*
 * Data access for recommendation rows, each naming an object by its type and id. Exists counts
 * rows for that pair. Add inserts a row with its language and creation time and returns the new
 * identity value. Delete removes every row for the pair. The business-layer toggle runs Exists
 * first and then either Delete or Add.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:CommendObj
	/// </summary>
	public class CommendObj
	{
		public CommendObj()
		{}

		/// <summary>
		/// 该对象是否已推荐
		/// </summary>
		public bool Exists(int ObjType, int ObjID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from CommendObj");
			// An object is identified by the type and id pair together, so the same id under two
			// types counts as two separate objects.
			strSql.Append(" where ObjType=@ObjType and ObjID=@ObjID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ObjType", SqlDbType.Int,4),
					new SqlParameter("@ObjID", SqlDbType.Int,4)};
			parameters[0].Value = ObjType;
			parameters[1].Value = ObjID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.CommendObj model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into CommendObj(");
			strSql.Append("ObjID,ObjType,Language,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@ObjID,@ObjType,@Language,@CreateDate)");
			// @@IDENTITY in the same batch returns the identity value created by this insert, and
			// GetSingle reads it.
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@ObjID", SqlDbType.Int,4),
					new SqlParameter("@ObjType", SqlDbType.Int,4),
					new SqlParameter("@Language", SqlDbType.Int,4),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			parameters[0].Value = model.ObjID;
			parameters[1].Value = model.ObjType;
			parameters[2].Value = model.Language;
			parameters[3].Value = model.CreateDate;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			// When GetSingle yields null the method returns 1 instead of an identity value.
			if (obj == null)
			{
				return 1;
			}
			else
			{
				return Convert.ToInt32(obj);
			}
		}

		/// <summary>
		/// 取消推荐
		/// </summary>
		public void Delete(int ObjType, int ObjID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete CommendObj ");
			// Every row matching the pair is deleted, so duplicate recommendations for one object
			// are all removed in one call.
			strSql.Append(" where ObjType=@ObjType and ObjID=@ObjID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ObjType", SqlDbType.Int,4),
					new SqlParameter("@ObjID", SqlDbType.Int,4)};
			parameters[0].Value = ObjType;
			parameters[1].Value = ObjID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

	}
}
