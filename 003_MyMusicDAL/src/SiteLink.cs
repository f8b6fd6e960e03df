/*
 * Reads and writes the SiteLink table, whose rows hold a LinkID, a site name, a site domain and a
 * creation date. Add, Update and Delete each build one parameterized statement and run it through
 * DbHelperSQL. GetModel maps the single row found for an ID into a model. No state is kept between
 * calls.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:SiteLink
	/// </summary>
	public class SiteLink
	{
		public SiteLink()
		{}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.SiteLink model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into SiteLink(");
			// The column and parameter are spelled SiteDomian, like the model property. That
			// spelling has to match in the insert, the update and the select.
			strSql.Append("LinkID,SiteName,SiteDomian,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@LinkID,@SiteName,@SiteDomian,@CreateDate)");
			// ID is left to the database, and select @@IDENTITY hands back the identity value this
			// insert generated as the method's return value.
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@LinkID", SqlDbType.Int,4),
					new SqlParameter("@SiteName", SqlDbType.NVarChar,100),
					new SqlParameter("@SiteDomian", SqlDbType.NVarChar,200),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			parameters[0].Value = model.LinkID;
			parameters[1].Value = model.SiteName;
			parameters[2].Value = model.SiteDomian;
			parameters[3].Value = model.CreateDate;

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
		public void Update(MyMusic.Model.SiteLink model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update SiteLink set ");
			strSql.Append("LinkID=@LinkID,");
			strSql.Append("SiteName=@SiteName,");
			// CreateDate is not in the set list, so updating a link keeps its original creation
			// date. The row is found by model.ID.
			strSql.Append("SiteDomian=@SiteDomian");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@LinkID", SqlDbType.Int,4),
					new SqlParameter("@SiteName", SqlDbType.NVarChar,100),
					new SqlParameter("@SiteDomian", SqlDbType.NVarChar,200)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.LinkID;
			parameters[2].Value = model.SiteName;
			parameters[3].Value = model.SiteDomian;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete SiteLink ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.SiteLink GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,LinkID,SiteName,SiteDomian,CreateDate from SiteLink ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			MyMusic.Model.SiteLink model=new MyMusic.Model.SiteLink();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// No matching row yields null rather than an empty model.
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				if(row["LinkID"].ToString()!="")
				{
					model.LinkID=int.Parse(row["LinkID"].ToString());
				}
				// Text columns are copied directly, so a NULL name or domain becomes an empty
				// string.
				model.SiteName=row["SiteName"].ToString();
				model.SiteDomian=row["SiteDomian"].ToString();
				// A NULL CreateDate turns into an empty string and is skipped, leaving the model's
				// initial value in place.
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
