/*
 * Data access for the SingerType table, built on DbHelperSQL. Single-record work uses
 * parameterized SQL, and lists use filter text supplied by the caller. Each row has two keys: ID,
 * used by Exists, Update, Delete and GetModel, and the SingerTypeID code, used by
 * GetModelByGenCode. Both single-record reads share ToModel, which maps the first row of the
 * result and gives null when there is none.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:SingerType
	/// </summary>
	public class SingerType
	{
		public SingerType()
		{}

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		return DbHelperSQL.GetMaxID("ID", "SingerType"); 
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from SingerType");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string nName)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from SingerType");
			strSql.Append(" where SingerTypeName=@SingerTypeName ");
			SqlParameter[] parameters = {
					new SqlParameter("@SingerTypeName", SqlDbType.NVarChar,50)			};
			parameters[0].Value = nName;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.SingerType model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into SingerType(");
			strSql.Append("SingerTypeID,SingerTypeName,SortNum)");
			strSql.Append(" values (");
			strSql.Append("@SingerTypeID,@SingerTypeName,@SortNum)");
			// @@IDENTITY, read in the same batch, yields the identity value just generated.
			// GetSingle returns it as the new row's ID.
			strSql.Append(";select @@IDENTITY");
			// SingerTypeName is sent as nvarchar(50), so SqlClient cuts a longer value down to
			// that size.
			SqlParameter[] parameters = {
					new SqlParameter("@SingerTypeID", SqlDbType.Int,4),
					new SqlParameter("@SingerTypeName", SqlDbType.NVarChar,50),
					new SqlParameter("@SortNum", SqlDbType.Int,4)};
			parameters[0].Value = model.SingerTypeID;
			parameters[1].Value = model.SingerTypeName;
			parameters[2].Value = model.SortNum;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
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
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.SingerType model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update SingerType set ");
			strSql.Append("SingerTypeID=@SingerTypeID,");
			strSql.Append("SingerTypeName=@SingerTypeName,");
			strSql.Append("SortNum=@SortNum");
			// ID picks the row, which lets this update also change the SingerTypeID code itself.
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@SingerTypeID", SqlDbType.Int,4),
					new SqlParameter("@SingerTypeName", SqlDbType.NVarChar,50),
					new SqlParameter("@SortNum", SqlDbType.Int,4)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.SingerTypeID;
			parameters[2].Value = model.SingerTypeName;
			parameters[3].Value = model.SortNum;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete SingerType ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.SingerType GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SingerTypeID,SingerTypeName,SortNum from SingerType ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 根据分类ID得到一个对象实体
		/// </summary>
		public MyMusic.Model.SingerType GetModelByGenCode(int SingerTypeID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SingerTypeID,SingerTypeName,SortNum from SingerType ");
			// If several rows share the code, top 1 without an ORDER BY returns just one of them.
			strSql.Append(" where SingerTypeID=@SingerTypeID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SingerTypeID", SqlDbType.Int,4)			};
			parameters[0].Value = SingerTypeID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 由查询结果的第一行得到对象实体，无数据时为null
		/// </summary>
		private MyMusic.Model.SingerType ToModel(DataSet ds)
		{
			// The model is created before the row check but returned only when a row exists. An
			// empty result gives null, so callers must test for it.
			MyMusic.Model.SingerType model=new MyMusic.Model.SingerType();
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				// A DBNull numeric cell converts to "" and leaves the property at its default.
				// SingerTypeName, by contrast, becomes "" for DBNull.
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				if(row["SingerTypeID"].ToString()!="")
				{
					model.SingerTypeID=int.Parse(row["SingerTypeID"].ToString());
				}
				model.SingerTypeName=row["SingerTypeName"].ToString();
				if(row["SortNum"].ToString()!="")
				{
					model.SortNum=int.Parse(row["SortNum"].ToString());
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
			strSql.Append("select ID,SingerTypeID,SingerTypeName,SortNum ");
			strSql.Append(" FROM SingerType ");
			// strWhere is appended as raw SQL after " where ". It must not be null, because Trim
			// would throw, and an empty or blank filter selects every row.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int nTop,string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			// nTop 0 means no limit. For nTop 5 and strWhere "SortNum>0" the SQL is "select  top 5
			// ID,SingerTypeID,SingerTypeName,SortNum  FROM SingerType  where SortNum>0".
			if(nTop!=0)
			{
				strSql.Append(" top "+nTop.ToString());
			}
			strSql.Append(" ID,SingerTypeID,SingerTypeName,SortNum ");
			strSql.Append(" FROM SingerType ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

	}
}
