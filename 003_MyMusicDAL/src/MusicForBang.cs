/*
 * Reads and writes rows of the MusicForBang table, which pairs a MusicID with a BangListID and
 * records a creation date. Each method builds one SQL statement in a StringBuilder, binds its
 * values through SqlParameter objects and hands it to the shared DbHelperSQL helper to run. The
 * class keeps no state of its own, so its methods can be called in any order. Rows are addressed
 * by the ID column. Exists(BangListID, MusicID) instead tests the pairing itself, so a caller can
 * check whether a song is already on a list before calling Add.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:MusicForBang
	/// </summary>
	public class MusicForBang
	{
		public MusicForBang()
		{}

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		// Column and table names are passed as plain strings, and the result is whatever
		// DbHelperSQL.GetMaxID computes for them.
		return DbHelperSQL.GetMaxID("ID", "MusicForBang"); 
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from MusicForBang");
			strSql.Append(" where ID=@ID ");
			// The size 4 matches the 4-byte SQL int; the same pattern is used for every int
			// parameter in this class.
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 榜单中是否已有该歌曲
		/// </summary>
		public bool Exists(int BangListID, int MusicID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from MusicForBang");
			// Both conditions must match, so the same MusicID under a different BangListID does
			// not count as a hit.
			strSql.Append(" where BangListID=@BangListID and MusicID=@MusicID ");
			SqlParameter[] parameters = {
					new SqlParameter("@BangListID", SqlDbType.Int,4),
					new SqlParameter("@MusicID", SqlDbType.Int,4)};
			parameters[0].Value = BangListID;
			parameters[1].Value = MusicID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.MusicForBang model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into MusicForBang(");
			// ID is left out of the column list, and the trailing select @@IDENTITY reads back the
			// identity value this insert generated. The returned int is therefore the new row's
			// key, which GetModel, Update and Delete take.
			strSql.Append("MfbID,MusicID,BangListID,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@MfbID,@MusicID,@BangListID,@CreateDate)");
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@MfbID", SqlDbType.Int,4),
					new SqlParameter("@MusicID", SqlDbType.Int,4),
					new SqlParameter("@BangListID", SqlDbType.Int,4),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			parameters[0].Value = model.MfbID;
			parameters[1].Value = model.MusicID;
			parameters[2].Value = model.BangListID;
			parameters[3].Value = model.CreateDate;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			if (obj == null)
			{
				return 1;
			}
			else
			{
				// @@IDENTITY comes back as a numeric value rather than a boxed int, so
				// Convert.ToInt32 is used instead of a cast.
				return Convert.ToInt32(obj);
			}
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.MusicForBang model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update MusicForBang set ");
			// CreateDate is not in the set list, so an update keeps the stored creation date. The
			// row to change is chosen by model.ID.
			strSql.Append("MfbID=@MfbID,");
			strSql.Append("MusicID=@MusicID,");
			strSql.Append("BangListID=@BangListID");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@MfbID", SqlDbType.Int,4),
					new SqlParameter("@MusicID", SqlDbType.Int,4),
					new SqlParameter("@BangListID", SqlDbType.Int,4)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.MfbID;
			parameters[2].Value = model.MusicID;
			parameters[3].Value = model.BangListID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete MusicForBang ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.MusicForBang GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,MfbID,MusicID,BangListID,CreateDate from MusicForBang ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			MyMusic.Model.MusicForBang model=new MyMusic.Model.MusicForBang();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// An ID with no row gives an empty table and a null result, so callers must check for
			// null before using the model.
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				// A NULL column arrives as DBNull, whose ToString is an empty string. The field is
				// then skipped and keeps the model's initial value, so int.Parse never sees an
				// empty string.
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				if(row["MfbID"].ToString()!="")
				{
					model.MfbID=int.Parse(row["MfbID"].ToString());
				}
				if(row["MusicID"].ToString()!="")
				{
					model.MusicID=int.Parse(row["MusicID"].ToString());
				}
				if(row["BangListID"].ToString()!="")
				{
					model.BangListID=int.Parse(row["BangListID"].ToString());
				}
				if(row["CreateDate"].ToString()!="")
				{
					model.CreateDate=DateTime.Parse(row["CreateDate"].ToString());
				}
				return model;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ID,MfbID,MusicID,BangListID,CreateDate ");
			strSql.Append(" FROM MusicForBang ");
			// strWhere must not be null because Trim is called on it. An empty or blank string
			// returns the whole table. Any other text is added after "where" exactly as written,
			// so it must be a complete condition on the columns above, e.g. "BangListID=2".
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

	}
}
