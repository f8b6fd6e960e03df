/*
 * Reads and writes the Special table, where each row has a database ID and a SpecialID code along
 * with name, photo, style, SingerID, issuing fields, a ShowNum counter, a remark, a language and a
 * creation date. A single row can be found three ways: by ID, by SpecialID, or by SpecialName
 * together with SingerID. All three lookups pass their DataSet to the private ToModel mapper.
 * Within this class, ShowNum is written only by Add and by UpdateCount, which adds one inside the
 * database; Update leaves it alone. Both GetList overloads share one query that aliases the table
 * as a.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Special
	/// </summary>
	public class Special
	{
		public Special()
		{}

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		// The result is whatever DbHelperSQL.GetMaxID computes for the ID column of Special.
		return DbHelperSQL.GetMaxID("ID", "Special"); 
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from Special");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 是否存在该记录(专辑名称和歌手)
		/// </summary>
		public bool Exists(string nSpecialName, int nSingerID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from Special");
			// A hit requires both the name and the singer to match, so the same SpecialName under
			// another SingerID is not reported.
			strSql.Append(" where SpecialName=@SpecialName and SingerID=@SingerID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SpecialName", SqlDbType.NVarChar,100),
					new SqlParameter("@SingerID", SqlDbType.Int,4)};
			parameters[0].Value = nSpecialName;
			parameters[1].Value = nSingerID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.Special model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Special(");
			// ID is left out and filled by the database, and the trailing select @@IDENTITY
			// returns that new key. The eleven columns here must line up with the eleven
			// parameters below.
			strSql.Append("SpecialID,SpecialName,SpecialPhoto,SpecialStyle,SingerID,IssuingDate,Issue,ShowNum,Remark,Language,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@SpecialID,@SpecialName,@SpecialPhoto,@SpecialStyle,@SingerID,@IssuingDate,@Issue,@ShowNum,@Remark,@Language,@CreateDate)");
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@SpecialID", SqlDbType.Int,4),
					new SqlParameter("@SpecialName", SqlDbType.NVarChar,100),
					new SqlParameter("@SpecialPhoto", SqlDbType.NVarChar,200),
					new SqlParameter("@SpecialStyle", SqlDbType.NVarChar,50),
					new SqlParameter("@SingerID", SqlDbType.Int,4),
					new SqlParameter("@IssuingDate", SqlDbType.DateTime),
					new SqlParameter("@Issue", SqlDbType.NVarChar,100),
					new SqlParameter("@ShowNum", SqlDbType.Int,4),
					new SqlParameter("@Remark", SqlDbType.NText),
					new SqlParameter("@Language", SqlDbType.Int,4),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			// Values are assigned by array index, so each index must match the position of its
			// parameter in the array above; for example, index 7 is @ShowNum and index 8 is
			// @Remark.
			parameters[0].Value = model.SpecialID;
			parameters[1].Value = model.SpecialName;
			parameters[2].Value = model.SpecialPhoto;
			parameters[3].Value = model.SpecialStyle;
			parameters[4].Value = model.SingerID;
			parameters[5].Value = model.IssuingDate;
			parameters[6].Value = model.Issue;
			parameters[7].Value = model.ShowNum;
			// Remark is bound as NText, so its length is not capped by the parameter the way the
			// NVarChar fields are.
			parameters[8].Value = model.Remark;
			parameters[9].Value = model.Language;
			parameters[10].Value = model.CreateDate;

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
		public void Update(MyMusic.Model.Special model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Special set ");
			// ShowNum and CreateDate are not in the set list, so an update keeps the stored view
			// count and creation date. The row is chosen by model.ID.
			strSql.Append("SpecialID=@SpecialID,");
			strSql.Append("SpecialName=@SpecialName,");
			strSql.Append("SpecialPhoto=@SpecialPhoto,");
			strSql.Append("SpecialStyle=@SpecialStyle,");
			strSql.Append("SingerID=@SingerID,");
			strSql.Append("IssuingDate=@IssuingDate,");
			strSql.Append("Issue=@Issue,");
			strSql.Append("Remark=@Remark,");
			strSql.Append("Language=@Language");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@SpecialID", SqlDbType.Int,4),
					new SqlParameter("@SpecialName", SqlDbType.NVarChar,100),
					new SqlParameter("@SpecialPhoto", SqlDbType.NVarChar,200),
					new SqlParameter("@SpecialStyle", SqlDbType.NVarChar,50),
					new SqlParameter("@SingerID", SqlDbType.Int,4),
					new SqlParameter("@IssuingDate", SqlDbType.DateTime),
					new SqlParameter("@Issue", SqlDbType.NVarChar,100),
					new SqlParameter("@Remark", SqlDbType.NText),
					new SqlParameter("@Language", SqlDbType.Int,4)};
			// This array has ten entries without @ShowNum, so from index 8 on the indexes differ
			// from those in Add.
			parameters[0].Value = model.ID;
			parameters[1].Value = model.SpecialID;
			parameters[2].Value = model.SpecialName;
			parameters[3].Value = model.SpecialPhoto;
			parameters[4].Value = model.SpecialStyle;
			parameters[5].Value = model.SingerID;
			parameters[6].Value = model.IssuingDate;
			parameters[7].Value = model.Issue;
			parameters[8].Value = model.Remark;
			parameters[9].Value = model.Language;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 浏览次数加1
		/// </summary>
		public void UpdateCount(int SpecialID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Special set ");
			// The increment is done in SQL, so there is no separate read. It matches on SpecialID
			// rather than ID, so every row with that SpecialID is incremented. A NULL ShowNum
			// stays NULL, because NULL+1 is NULL in SQL.
			strSql.Append("ShowNum=ShowNum+1");
			strSql.Append(" where SpecialID=@SpecialID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SpecialID", SqlDbType.Int,4)};
			parameters[0].Value = SpecialID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Special ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 根据专辑ID删除一条数据
		/// </summary>
		public void DeleteBySpecialID(int SpecialID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Special ");
			// Unlike Delete, this matches on SpecialID, so every row carrying that code is
			// removed.
			strSql.Append(" where SpecialID=@SpecialID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SpecialID", SqlDbType.Int,4)			};
			parameters[0].Value = SpecialID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.Special GetModel(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SpecialID,SpecialName,SpecialPhoto,SpecialStyle,SingerID,IssuingDate,Issue,ShowNum,Remark,Language,CreateDate from Special ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			// Returns null when no row has this ID.
			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 根据专辑名称和歌手ID得到一个对象实体
		/// </summary>
		public MyMusic.Model.Special GetModel(string nSpecialName, int nSingerID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SpecialID,SpecialName,SpecialPhoto,SpecialStyle,SingerID,IssuingDate,Issue,ShowNum,Remark,Language,CreateDate from Special ");
			// There is no order by, so if several rows match the name and singer, top 1 returns
			// whichever the database yields first.
			strSql.Append(" where SpecialName=@SpecialName and SingerID=@SingerID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SpecialName", SqlDbType.NVarChar,100),
					new SqlParameter("@SingerID", SqlDbType.Int,4)};
			parameters[0].Value = nSpecialName;
			parameters[1].Value = nSingerID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 根据专辑ID得到一个对象实体
		/// </summary>
		public MyMusic.Model.Special GetModelBySpecialID(int SpecialID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SpecialID,SpecialName,SpecialPhoto,SpecialStyle,SingerID,IssuingDate,Issue,ShowNum,Remark,Language,CreateDate from Special ");
			strSql.Append(" where SpecialID=@SpecialID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SpecialID", SqlDbType.Int,4)			};
			// Looks up by the SpecialID code, the same key that UpdateCount and DeleteBySpecialID
			// use.
			parameters[0].Value = SpecialID;

			return ToModel(DbHelperSQL.Query(strSql.ToString(),parameters));
		}

		/// <summary>
		/// 由查询结果的第一行得到对象实体，无数据时为null
		/// </summary>
		private MyMusic.Model.Special ToModel(DataSet ds)
		{
			MyMusic.Model.Special model=new MyMusic.Model.Special();
			// An empty result gives null. The model created above is then simply discarded.
			if(ds.Tables[0].Rows.Count>0)
			{
				DataRow row=ds.Tables[0].Rows[0];
				// NULL numeric and date columns turn into empty strings through DBNull.ToString
				// and are skipped, so their fields keep the model's initial values.
				if(row["ID"].ToString()!="")
				{
					model.ID=int.Parse(row["ID"].ToString());
				}
				if(row["SpecialID"].ToString()!="")
				{
					model.SpecialID=int.Parse(row["SpecialID"].ToString());
				}
				// Text columns are copied without a check, so a NULL text column becomes an empty
				// string rather than null.
				model.SpecialName=row["SpecialName"].ToString();
				model.SpecialPhoto=row["SpecialPhoto"].ToString();
				model.SpecialStyle=row["SpecialStyle"].ToString();
				if(row["SingerID"].ToString()!="")
				{
					model.SingerID=int.Parse(row["SingerID"].ToString());
				}
				if(row["IssuingDate"].ToString()!="")
				{
					model.IssuingDate=DateTime.Parse(row["IssuingDate"].ToString());
				}
				model.Issue=row["Issue"].ToString();
				if(row["ShowNum"].ToString()!="")
				{
					model.ShowNum=int.Parse(row["ShowNum"].ToString());
				}
				model.Remark=row["Remark"].ToString();
				if(row["Language"].ToString()!="")
				{
					model.Language=int.Parse(row["Language"].ToString());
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
		/// 获得数据列表(表别名为a)
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			// Passing 0 as nTop adds no top clause, so this returns every row that matches
			// strWhere.
			return GetList(0, strWhere);
		}

		/// <summary>
		/// 获得前几行数据(表别名为a)
		/// </summary>
		public DataSet GetList(int nTop,string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			if(nTop!=0)
			{
				strSql.Append(" top "+nTop.ToString());
			}
			// The table alias a lets strWhere use qualified names such as "a.SingerID=3".
			strSql.Append(" a.ID,a.SpecialID,a.SpecialName,a.SpecialPhoto,a.SpecialStyle,a.SingerID,a.IssuingDate,a.Issue,a.ShowNum,a.Remark,a.Language,a.CreateDate ");
			strSql.Append(" FROM Special a ");
			// strWhere must be non-null. Blank text selects all rows, and anything else is placed
			// after "where" as a complete condition.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

	}
}
