/*
 * Data access for the Manager table, building parameterised SQL and passing it to DbHelperSQL.
 * Exists checks a name by counting rows, and Add inserts a row and returns the new identity.
 * Update changes only the name and password of the row with a given ID, and Delete removes a row
 * by ID. GetModel maps the first matching row to a MyMusic.Model.Manager, or returns null when
 * there is none.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Manager
	/// </summary>
	public class Manager
	{
		public Manager()
		{}

		/// <summary>
		/// 是否存在该管理员
		/// </summary>
		public bool Exists(string ManagerName)
		{
			StringBuilder strSql=new StringBuilder();
			// count(1) gives the number of rows with this name, and DbHelperSQL.Exists is true for
			// any count above zero, duplicates included.
			strSql.Append("select count(1) from Manager");
			strSql.Append(" where ManagerName=@ManagerName ");
			SqlParameter[] parameters = {
					new SqlParameter("@ManagerName", SqlDbType.NVarChar,50)			};
			parameters[0].Value = ManagerName;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.Manager model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Manager(");
			strSql.Append("ManagerName,PassWord,LastLogin,LastIP,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@ManagerName,@PassWord,@LastLogin,@LastIP,@CreateDate)");
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@ManagerName", SqlDbType.NVarChar,50),
					new SqlParameter("@PassWord", SqlDbType.NVarChar,50),
					new SqlParameter("@LastLogin", SqlDbType.DateTime),
					new SqlParameter("@LastIP", SqlDbType.NVarChar,50),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			parameters[0].Value = model.ManagerName;
			// PassWord is stored exactly as the model holds it; nothing here transforms it.
			parameters[1].Value = model.PassWord;
			parameters[2].Value = model.LastLogin;
			parameters[3].Value = model.LastIP;
			parameters[4].Value = model.CreateDate;

			// GetSingle returns the @@IDENTITY value from the same batch, and 1 is returned when
			// nothing comes back.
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
		/// 更新管理员名和密码
		/// </summary>
		public void Update(MyMusic.Model.Manager model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Manager set ");
			strSql.Append("ManagerName=@ManagerName,");
			// LastLogin, LastIP and CreateDate are left out of the SET list, so this call never
			// changes them.
			strSql.Append("PassWord=@PassWord");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@ManagerName", SqlDbType.NVarChar,50),
					new SqlParameter("@PassWord", SqlDbType.NVarChar,50)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.ManagerName;
			parameters[2].Value = model.PassWord;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Manager ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.Manager GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,ManagerName,PassWord,LastLogin,LastIP,CreateDate from Manager ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			MyMusic.Model.Manager model=new MyMusic.Model.Manager();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// An ID with no matching row returns null rather than an empty model.
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				model.ManagerName=row["ManagerName"].ToString();
				model.PassWord=row["PassWord"].ToString();
				// LastLogin is a non-nullable DateTime, so a NULL column leaves it at
				// DateTime.MinValue. The text columns ManagerName, PassWord and LastIP become
				// empty strings when NULL.
				if(row["LastLogin"].ToString()!="")
				{
					model.LastLogin=DateTime.Parse(row["LastLogin"].ToString());
				}
				model.LastIP=row["LastIP"].ToString();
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
