/*
 * Data access for the Music table: deletion by MusicID, update by ID, lookup of one row by
 * MusicID, and listing of rows with an optional row limit and filter. Queries go through
 * DbHelperSQL.Query. The public ToModel maps any DataRow that has the full column list to a
 * MyMusic.Model.Music, so rows from GetList can be mapped the same way as the row in
 * GetModelByMusicID. The Singer property is never filled here.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Music
	/// </summary>
	public class Music
	{
		public Music()
		{}

		/// <summary>
		/// 根据歌曲ID删除一条数据
		/// </summary>
		public void DeleteByMusicID(int MusicID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Music ");
			// Every row with this MusicID is deleted, not just one.
			strSql.Append(" where MusicID=@MusicID ");
			SqlParameter[] parameters = {
					new SqlParameter("@MusicID", SqlDbType.Int,4)			};
			parameters[0].Value = MusicID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.Music model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Music set ");
			strSql.Append("MusicID=@MusicID,");
			strSql.Append("MusicName=@MusicName,");
			strSql.Append("PinYinName=@PinYinName,");
			strSql.Append("DefaultCode=@DefaultCode,");
			strSql.Append("HostID=@HostID,");
			strSql.Append("CodeType=@CodeType,");
			strSql.Append("FileName=@FileName,");
			strSql.Append("SingerID=@SingerID,");
			strSql.Append("SpecialID=@SpecialID,");
			strSql.Append("Language=@Language,");
			strSql.Append("PlayUrl=@PlayUrl,");
			strSql.Append("LrcContent=@LrcContent,");
			strSql.Append("TextContent=@TextContent,");
			// ShowNum and CreateDate are absent from the SET list, so an update leaves the stored
			// play count and creation date unchanged.
			strSql.Append("IsLocal=@IsLocal");
			strSql.Append(" where ID=@ID ");
			// The SQL binds parameters by name, but each Value below is set by array position, so
			// the order here must match those indexes. LrcContent and TextContent use NText with
			// no size given.
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@MusicID", SqlDbType.Int,4),
					new SqlParameter("@MusicName", SqlDbType.NVarChar,100),
					new SqlParameter("@PinYinName", SqlDbType.NVarChar,100),
					new SqlParameter("@DefaultCode", SqlDbType.NVarChar,10),
					new SqlParameter("@HostID", SqlDbType.Int,4),
					new SqlParameter("@CodeType", SqlDbType.NVarChar,20),
					new SqlParameter("@FileName", SqlDbType.NVarChar,200),
					new SqlParameter("@SingerID", SqlDbType.Int,4),
					new SqlParameter("@SpecialID", SqlDbType.Int,4),
					new SqlParameter("@Language", SqlDbType.Int,4),
					new SqlParameter("@PlayUrl", SqlDbType.NVarChar,500),
					new SqlParameter("@LrcContent", SqlDbType.NText),
					new SqlParameter("@TextContent", SqlDbType.NText),
					new SqlParameter("@IsLocal", SqlDbType.Bit,1)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.MusicID;
			parameters[2].Value = model.MusicName;
			parameters[3].Value = model.PinYinName;
			parameters[4].Value = model.DefaultCode;
			parameters[5].Value = model.HostID;
			parameters[6].Value = model.CodeType;
			parameters[7].Value = model.FileName;
			// A null SingerID, SpecialID, HostID or Language is sent as SQL NULL through
			// PrepareCommand.
			parameters[8].Value = model.SingerID;
			parameters[9].Value = model.SpecialID;
			parameters[10].Value = model.Language;
			parameters[11].Value = model.PlayUrl;
			parameters[12].Value = model.LrcContent;
			parameters[13].Value = model.TextContent;
			parameters[14].Value = model.IsLocal;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 根据歌曲ID得到一个对象实体
		/// </summary>
		public MyMusic.Model.Music GetModelByMusicID(int MusicID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,MusicID,MusicName,PinYinName,DefaultCode,HostID,CodeType,FileName,SingerID,SpecialID,Language,ShowNum,PlayUrl,LrcContent,TextContent,IsLocal,CreateDate from Music ");
			strSql.Append(" where MusicID=@MusicID ");
			SqlParameter[] parameters = {
					new SqlParameter("@MusicID", SqlDbType.Int,4)			};
			parameters[0].Value = MusicID;

			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			if(ds.Tables[0].Rows.Count>0)
			{
				// Only the first row is mapped, and top 1 allows at most one.
				return ToModel(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 由一行数据得到对象实体(空值的列保持默认值)
		/// </summary>
		public MyMusic.Model.Music ToModel(DataRow row)
		{
			MyMusic.Model.Music model=new MyMusic.Model.Music();
			// For a NULL column, nullable ints such as MusicID and HostID stay null, ID and
			// ShowNum stay 0, IsLocal stays false and CreateDate stays DateTime.MinValue. String
			// columns become empty strings. The row must contain every column read here, or the
			// indexer throws.
			if(row["ID"].ToString()!="")
			{
				model.ID=int.Parse(row["ID"].ToString());
			}
			if(row["MusicID"].ToString()!="")
			{
				model.MusicID=int.Parse(row["MusicID"].ToString());
			}
			model.MusicName=row["MusicName"].ToString();
			model.PinYinName=row["PinYinName"].ToString();
			model.DefaultCode=row["DefaultCode"].ToString();
			if(row["HostID"].ToString()!="")
			{
				model.HostID=int.Parse(row["HostID"].ToString());
			}
			model.CodeType=row["CodeType"].ToString();
			model.FileName=row["FileName"].ToString();
			if(row["SingerID"].ToString()!="")
			{
				model.SingerID=int.Parse(row["SingerID"].ToString());
			}
			if(row["SpecialID"].ToString()!="")
			{
				model.SpecialID=int.Parse(row["SpecialID"].ToString());
			}
			if(row["Language"].ToString()!="")
			{
				model.Language=int.Parse(row["Language"].ToString());
			}
			if(row["ShowNum"].ToString()!="")
			{
				model.ShowNum=int.Parse(row["ShowNum"].ToString());
			}
			model.PlayUrl=row["PlayUrl"].ToString();
			model.LrcContent=row["LrcContent"].ToString();
			model.TextContent=row["TextContent"].ToString();
			if(row["IsLocal"].ToString()!="")
			{
				model.IsLocal=bool.Parse(row["IsLocal"].ToString());
			}
			if(row["CreateDate"].ToString()!="")
			{
				model.CreateDate=DateTime.Parse(row["CreateDate"].ToString());
			}
			return model;
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int nTop,string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			// An nTop of 0 means no limit. For example, GetList(10, "SingerID=3") builds select
			// top 10 ID,… FROM Music  where SingerID=3.
			if(nTop!=0)
			{
				strSql.Append(" top "+nTop.ToString());
			}
			strSql.Append(" ID,MusicID,MusicName,PinYinName,DefaultCode,HostID,CodeType,FileName,SingerID,SpecialID,Language,ShowNum,PlayUrl,LrcContent,TextContent,IsLocal,CreateDate ");
			strSql.Append(" FROM Music ");
			// strWhere is appended verbatim after where, so it must be a complete SQL condition. A
			// blank or whitespace-only string adds no filter, and null throws on Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// Query is called without parameters, so every value is already embedded in the text.
			return DbHelperSQL.Query(strSql.ToString());
		}

	}
}
