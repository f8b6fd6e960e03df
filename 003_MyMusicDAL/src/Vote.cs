/*
 * Records votes in the Vote table and counts them. Each row names a target by ObjID and ObjType,
 * along with the voter's IPAdress and an Action value. Exists reports whether an IPAdress already
 * has a row for a target, which a caller can check before Add. GetCount tallies the rows for one
 * target and one Action.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Vote
	/// </summary>
	public class Vote
	{
		public Vote()
		{}

		/// <summary>
		/// 该IP是否已对该对象投票
		/// </summary>
		public bool Exists(int ObjID, int ObjType, string IPAdress)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from Vote");
			// Action is not part of this test, so a row for any Action on the same target and
			// address counts as a hit.
			strSql.Append(" where ObjID=@ObjID and ObjType=@ObjType and IPAdress=@IPAdress ");
			SqlParameter[] parameters = {
					new SqlParameter("@ObjID", SqlDbType.Int,4),
					new SqlParameter("@ObjType", SqlDbType.Int,4),
					new SqlParameter("@IPAdress", SqlDbType.NVarChar,50)};
			parameters[0].Value = ObjID;
			parameters[1].Value = ObjType;
			parameters[2].Value = IPAdress;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.Vote model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Vote(");
			strSql.Append("ObjID,ObjType,IPAdress,Action,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@ObjID,@ObjType,@IPAdress,@Action,@CreateDate)");
			// The identity value generated by this insert is returned as the new vote's key,
			// converted with Convert.ToInt32.
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@ObjID", SqlDbType.Int,4),
					new SqlParameter("@ObjType", SqlDbType.Int,4),
					new SqlParameter("@IPAdress", SqlDbType.NVarChar,50),
					new SqlParameter("@Action", SqlDbType.Int,4),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			parameters[0].Value = model.ObjID;
			parameters[1].Value = model.ObjType;
			parameters[2].Value = model.IPAdress;
			parameters[3].Value = model.Action;
			parameters[4].Value = model.CreateDate;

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
		/// 得到某投票选项的票数
		/// </summary>
		public int GetCount(int ObjID, int ObjType, int Action)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from Vote");
			// IPAdress is not part of this filter, so every row for the target with this Action is
			// counted. For example, three rows with ObjID=5, ObjType=1 and Action=2 give 3.
			strSql.Append(" where ObjID=@ObjID and ObjType=@ObjType and Action=@Action ");
			SqlParameter[] parameters = {
					new SqlParameter("@ObjID", SqlDbType.Int,4),
					new SqlParameter("@ObjType", SqlDbType.Int,4),
					new SqlParameter("@Action", SqlDbType.Int,4)};
			parameters[0].Value = ObjID;
			parameters[1].Value = ObjType;
			parameters[2].Value = Action;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			// A null result is reported as 0. Otherwise the count is converted to int.
			return obj == null ? 0 : Convert.ToInt32(obj);
		}

	}
}
