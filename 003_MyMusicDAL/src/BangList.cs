/*
 * Data access for leaderboard rows through parameterized or raw SQL run by DbHelperSQL. Add
 * inserts a row and returns the identity value, and Update rewrites the name, list id and InTop
 * flag by primary key. GetModel and GetModelByBangListID share the private ToModel, which maps the
 * first row or returns null when there are none. The GetList overloads append the caller's filter
 * text after "where" as it is, and can limit the row count with TOP.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:BangList
	/// </summary>
	public class BangList
	{
		public BangList()
		{}

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		// Passes the column first and the table second to DbHelperSQL.GetMaxID, whose result is
		// returned unchanged.
		return DbHelperSQL.GetMaxID("ID", "BangList"); 
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			// The query counts matching rows, and DbHelperSQL.Exists turns that count into the
			// result.
			strSql.Append("select count(1) from BangList");
			strSql.Append(" where ID=@ID ");
			// Each parameter's SQL type and size is fixed here, and its value is assigned by index
			// on the next lines, so the array order must match those assignments.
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
			strSql.Append("select count(1) from BangList");
			// Matches the name exactly as SQL Server compares NVarChar values under the column's
			// collation.
			strSql.Append(" where BangListName=@BangListName ");
			SqlParameter[] parameters = {
					new SqlParameter("@BangListName", SqlDbType.NVarChar,50)			};
			parameters[0].Value = nName;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.BangList model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into BangList(");
			strSql.Append("BangListID,BangListName,CreateDate,InTop)");
			strSql.Append(" values (");
			strSql.Append("@BangListID,@BangListName,@CreateDate,@InTop)");
			// @@IDENTITY in the same batch returns the identity value just generated, which
			// GetSingle reads back.
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@BangListID", SqlDbType.Int,4),
					new SqlParameter("@BangListName", SqlDbType.NVarChar,50),
					new SqlParameter("@CreateDate", SqlDbType.DateTime),
					new SqlParameter("@InTop", SqlDbType.Bit,1)};
			parameters[0].Value = model.BangListID;
			parameters[1].Value = model.BangListName;
			parameters[2].Value = model.CreateDate;
			parameters[3].Value = model.InTop;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			// When GetSingle yields null the method returns 1 rather than an identity value.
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
		public void Update(MyMusic.Model.BangList model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update BangList set ");
			strSql.Append("BangListID=@BangListID,");
			strSql.Append("BangListName=@BangListName,");
			strSql.Append("InTop=@InTop");
			// CreateDate is left out of the update, so a row keeps its original creation time.
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@BangListID", SqlDbType.Int,4),
					new SqlParameter("@BangListName", SqlDbType.NVarChar,50),
					new SqlParameter("@InTop", SqlDbType.Bit,1)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.BangListID;
			parameters[2].Value = model.BangListName;
			parameters[3].Value = model.InTop;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			// T-SQL accepts delete without FROM; at most the row with this primary key is removed.
			strSql.Append("delete BangList ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.BangList GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			// top 1 keeps a single row even if the filter matched more.
			strSql.Append("select  top 1 ID,BangListID,BangListName,CreateDate,InTop from BangList ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 根据榜单ID得到一个对象实体
		/// </summary>
		public MyMusic.Model.BangList GetModelByBangListID(int BangListID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,BangListID,BangListName,CreateDate,InTop from BangList ");
			// BangListID is not the primary key; when several rows share it, top 1 returns an
			// arbitrary one of them.
			strSql.Append(" where BangListID=@BangListID ");
			SqlParameter[] parameters = {
					new SqlParameter("@BangListID", SqlDbType.Int,4)			};
			parameters[0].Value = BangListID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 由查询结果的第一行得到对象实体，无数据时为null
		/// </summary>
		private MyMusic.Model.BangList ToModel(DataSet ds)
		{
			MyMusic.Model.BangList model=new MyMusic.Model.BangList();
			// An empty first table makes ToModel return null, so callers must check for null.
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				// DBNull.ToString() gives "", so null columns keep the model's defaults.
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				if(row["BangListID"].ToString()!="")
				{
					model.BangListID=int.Parse(row["BangListID"].ToString());
				}
				model.BangListName=row["BangListName"].ToString();
				if(row["CreateDate"].ToString()!="")
				{
					model.CreateDate=DateTime.Parse(row["CreateDate"].ToString());
				}
				// A bit column reads back as a bool whose string form is "True" or "False", which
				// bool.Parse accepts.
				if(row["InTop"].ToString()!="")
				{
					model.InTop=bool.Parse(row["InTop"].ToString());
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
			strSql.Append("select ID,BangListID,BangListName,CreateDate,InTop ");
			strSql.Append(" FROM BangList ");
			// strWhere must not be null, since Trim is called on it; blank or whitespace-only text
			// means no filter.
			if(strWhere.Trim()!="")
			{
				// The filter text is appended verbatim after "where", so it must be complete SQL
				// condition text.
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
			// nTop 0 means no TOP clause and all rows; example: nTop 5 produces "select  top 5
			// ID,BangListID,...".
			if(nTop!=0)
			{
				strSql.Append(" top "+nTop.ToString());
			}
			strSql.Append(" ID,BangListID,BangListName,CreateDate,InTop ");
			strSql.Append(" FROM BangList ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

	}
}
