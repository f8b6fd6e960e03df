/*
 * Reads and writes rows of the Host table by mapping MyMusic.Model.Host properties to typed
 * SqlParameters and passing the SQL text to DbHelperSQL. Add inserts a row and returns the new
 * identity, while Update and Delete find a row by its ID column. The two lookups, by ID and by
 * HostID, share ToModel, which turns the first row of a DataSet into a model, or null when there
 * is none.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Host
	/// </summary>
	public class Host
	{
		public Host()
		{}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.Host model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Host(");
			strSql.Append("HostID,HostIP,Domain,IsUse,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@HostID,@HostIP,@Domain,@IsUse,@CreateDate)");
			// SELECT @@IDENTITY runs in the same batch and connection as the insert, so GetSingle
			// reads the last identity value produced there as its scalar result.
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@HostID", SqlDbType.Int,4),
					new SqlParameter("@HostIP", SqlDbType.NVarChar,50),
					new SqlParameter("@Domain", SqlDbType.NVarChar,200),
					new SqlParameter("@IsUse", SqlDbType.Bit,1),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			// A null HostID boxes to null, and PrepareCommand turns it into DBNull, so the column
			// stores NULL.
			parameters[0].Value = model.HostID;
			parameters[1].Value = model.HostIP;
			parameters[2].Value = model.Domain;
			parameters[3].Value = model.IsUse;
			parameters[4].Value = model.CreateDate;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			if (obj == null)
			{
				return 1;
			}
			else
			{
				// @@IDENTITY comes back as a numeric type rather than an int, so Convert.ToInt32
				// is used instead of a cast. When no value comes back, 1 is returned.
				return Convert.ToInt32(obj);
			}
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.Host model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Host set ");
			strSql.Append("HostID=@HostID,");
			strSql.Append("HostIP=@HostIP,");
			strSql.Append("Domain=@Domain,");
			// CreateDate is not in the SET list, so an update keeps the stored creation date
			// whatever the model holds.
			strSql.Append("IsUse=@IsUse");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@HostID", SqlDbType.Int,4),
					new SqlParameter("@HostIP", SqlDbType.NVarChar,50),
					new SqlParameter("@Domain", SqlDbType.NVarChar,200),
					new SqlParameter("@IsUse", SqlDbType.Bit,1)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.HostID;
			parameters[2].Value = model.HostIP;
			parameters[3].Value = model.Domain;
			parameters[4].Value = model.IsUse;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Host ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.Host GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,HostID,HostIP,Domain,IsUse,CreateDate from Host ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 根据服务器ID得到一个对象实体
		/// </summary>
		public MyMusic.Model.Host GetModelByHostID(int HostID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,HostID,HostIP,Domain,IsUse,CreateDate from Host ");
			// Because of top 1, only the first matching row is mapped when several rows share a
			// HostID.
			strSql.Append(" where HostID=@HostID ");
			SqlParameter[] parameters = {
					new SqlParameter("@HostID", SqlDbType.Int,4)			};
			parameters[0].Value = HostID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 由查询结果的第一行得到对象实体，无数据时为null
		/// </summary>
		private MyMusic.Model.Host ToModel(DataSet ds)
		{
			MyMusic.Model.Host model=new MyMusic.Model.Host();
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				// A DBNull column's ToString is the empty string. These checks therefore leave ID,
				// HostID, IsUse and CreateDate at their defaults (0, null, false,
				// DateTime.MinValue) when the column is NULL.
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				if(row["HostID"].ToString()!="")
				{
					model.HostID=int.Parse(row["HostID"].ToString());
				}
				model.HostIP=row["HostIP"].ToString();
				model.Domain=row["Domain"].ToString();
				if(row["IsUse"].ToString()!="")
				{
					// A bit column reads as a bool whose ToString is "True" or "False", both of
					// which bool.Parse accepts.
					model.IsUse=bool.Parse(row["IsUse"].ToString());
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

	}
}
