/*
 * Reads and writes rows of the Singer table through DbHelperSQL and maps them to and from
 * MyMusic.Model.Singer. Rows are addressed by two keys: the identity column ID, used by Exists,
 * Update, Delete and GetModel, and the SingerID column, used by UpdateCount and
 * GetModelBySingerID. The three GetModel variants copy the first result row into a new model field
 * by field and return null when no row matches. GetModelBySingerID also fills the model's
 * SingerType through the SingerType data class. The GetList overloads return a raw DataSet instead
 * of models.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using MyMusic.DBUtility;
using MyMusic.Model;
namespace MyMusic.DAL
{
	/// <summary>
	/// 数据访问类:Singer
	/// </summary>
	public class Singer
	{
		public Singer()
		{}
		   			
		
		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
		// Delegates to DbHelperSQL with the ID column of the Singer table. Its value has no link
		// to SingerID, which callers set themselves in Add and Update.
		return DbHelperSQL.GetMaxID("ID", "Singer"); 
		}

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			// Builds a parameterised count(1) query on the identity key and lets
			// DbHelperSQL.Exists turn the count into the result.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from Singer");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string  nSingerName)
        {
            // Same check by name. The parameter is declared as NVarChar(50), the column size used
            // by Add and Update.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Singer");
            strSql.Append(" where SingerName=@SingerName ");
            SqlParameter[] parameters = {
					new SqlParameter("@SingerName", SqlDbType.NVarChar,50)			};
            parameters[0].Value = nSingerName;

            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(MyMusic.Model.Singer model)
		{
			// Inserts every column except ID, including ShowNum, Buck, Hold and CreateDate, which
			// Update never changes afterwards. The result is the new row's identity value.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Singer(");
			strSql.Append("SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate)");
			strSql.Append(" values (");
			strSql.Append("@SingerID,@SingerName,@SingerEnName,@SingerPhoto,@DefaultCode,@SingerTypeID,@ShowNum,@Buck,@Hold,@Remark,@CreateDate)");
			// The batch ends by selecting @@IDENTITY, so GetSingle returns the identity generated
			// by this insert on the same connection.
			strSql.Append(";select @@IDENTITY");
			SqlParameter[] parameters = {
					new SqlParameter("@SingerID", SqlDbType.Int,4),
					new SqlParameter("@SingerName", SqlDbType.NVarChar,50),
					new SqlParameter("@SingerEnName", SqlDbType.NVarChar,50),
					new SqlParameter("@SingerPhoto", SqlDbType.NVarChar,200),
					new SqlParameter("@DefaultCode", SqlDbType.NChar,10),
					new SqlParameter("@SingerTypeID", SqlDbType.Int,4),
					new SqlParameter("@ShowNum", SqlDbType.Int,4),
					new SqlParameter("@Buck", SqlDbType.Int,4),
					new SqlParameter("@Hold", SqlDbType.Int,4),
					new SqlParameter("@Remark", SqlDbType.NText),
					new SqlParameter("@CreateDate", SqlDbType.DateTime)};
			// These indexes must follow the order of the array above. A reordered array would bind
			// values to the wrong columns without raising an error.
			parameters[0].Value = model.SingerID;
			parameters[1].Value = model.SingerName;
			parameters[2].Value = model.SingerEnName;
			parameters[3].Value = model.SingerPhoto;
			parameters[4].Value = model.DefaultCode;
			parameters[5].Value = model.SingerTypeID;
			parameters[6].Value = model.ShowNum;
			parameters[7].Value = model.Buck;
			parameters[8].Value = model.Hold;
			parameters[9].Value = model.Remark;
			parameters[10].Value = model.CreateDate;

			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			// If the batch yields no scalar, the method returns 1 instead of an identity value.
			if (obj == null)
			{
				return 1;
			}
			else
			{
				// @@IDENTITY arrives as a numeric value (a decimal in .NET). For example, 42
				// becomes the int 42.
				return Convert.ToInt32(obj);
			}
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.Singer model)
		{
			// Rewrites the descriptive columns of the row matched by ID, including SingerID
			// itself. ShowNum, Buck, Hold and CreateDate are left as they are in the database.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Singer set ");
			strSql.Append("SingerID=@SingerID,");
			strSql.Append("SingerName=@SingerName,");
			strSql.Append("SingerEnName=@SingerEnName,");
			strSql.Append("SingerPhoto=@SingerPhoto,");
			strSql.Append("DefaultCode=@DefaultCode,");
			strSql.Append("SingerTypeID=@SingerTypeID,");
			strSql.Append("Remark=@Remark");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@SingerID", SqlDbType.Int,4),
					new SqlParameter("@SingerName", SqlDbType.NVarChar,50),
					new SqlParameter("@SingerEnName", SqlDbType.NVarChar,50),
					new SqlParameter("@SingerPhoto", SqlDbType.NVarChar,200),
					new SqlParameter("@DefaultCode", SqlDbType.NChar,10),
					new SqlParameter("@SingerTypeID", SqlDbType.Int,4),
					new SqlParameter("@Remark", SqlDbType.NText)};
			// Here @ID is at index 0, unlike Add, which has no @ID. Indexes 1 to 7 shift by one
			// compared with Add's order.
			parameters[0].Value = model.ID;
			parameters[1].Value = model.SingerID;
			parameters[2].Value = model.SingerName;
			parameters[3].Value = model.SingerEnName;
			parameters[4].Value = model.SingerPhoto;
			parameters[5].Value = model.DefaultCode;
			parameters[6].Value = model.SingerTypeID;
			parameters[7].Value = model.Remark;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void UpdateCount(int SingerID)
        {
            // Increments ShowNum in the database itself, so there is no separate read-then-write
            // step. It matches on SingerID, not ID, so every row with that SingerID is
            // incremented.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Singer set ");
            strSql.Append("ShowNum=ShowNum+1");
            strSql.Append(" where SingerID=@SingerID ");
            SqlParameter[] parameters = {
					new SqlParameter("@SingerID", SqlDbType.Int,4)};
            parameters[0].Value = SingerID;

            DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
        }
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			// Deletes by the identity key. A missing ID affects no rows and raises no error here.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete Singer ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
		}
		
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.Singer GetModel(int ID)
		{
			
			// Fetches at most one row by ID and copies it into a fresh model. Numeric and date
			// columns are parsed only when present.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate from Singer ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			MyMusic.Model.Singer model=new MyMusic.Model.Singer();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			// An empty result returns null, not an empty model, so callers must check for null.
			if(ds.Tables[0].Rows.Count>0)
			{
				// A NULL column comes back as DBNull, whose ToString() is "". The check therefore
				// leaves the model's default in place instead of letting int.Parse throw.
				if(ds.Tables[0].Rows[0]["ID"].ToString()!="")
				{
					model.ID=int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["SingerID"].ToString()!="")
				{
					model.SingerID=int.Parse(ds.Tables[0].Rows[0]["SingerID"].ToString());
				}
				// String columns are copied without a check: a NULL becomes "", never null.
				model.SingerName=ds.Tables[0].Rows[0]["SingerName"].ToString();
				model.SingerEnName=ds.Tables[0].Rows[0]["SingerEnName"].ToString();
				model.SingerPhoto=ds.Tables[0].Rows[0]["SingerPhoto"].ToString();
				model.DefaultCode=ds.Tables[0].Rows[0]["DefaultCode"].ToString();
				if(ds.Tables[0].Rows[0]["SingerTypeID"].ToString()!="")
				{
					model.SingerTypeID=int.Parse(ds.Tables[0].Rows[0]["SingerTypeID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ShowNum"].ToString()!="")
				{
					model.ShowNum=int.Parse(ds.Tables[0].Rows[0]["ShowNum"].ToString());
				}
				if(ds.Tables[0].Rows[0]["Buck"].ToString()!="")
				{
					model.Buck=int.Parse(ds.Tables[0].Rows[0]["Buck"].ToString());
				}
				if(ds.Tables[0].Rows[0]["Hold"].ToString()!="")
				{
                    model.Hold = int.Parse(ds.Tables[0].Rows[0]["Hold"].ToString());
				}
				model.Remark=ds.Tables[0].Rows[0]["Remark"].ToString();
				if(ds.Tables[0].Rows[0]["CreateDate"].ToString()!="")
				{
					// The date goes through ToString and back with DateTime.Parse, so both steps
					// use the current culture's date format.
					model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[0]["CreateDate"].ToString());
				}
				return model;
			}
			else
			{
				// Returns null when no row has this ID.
				return null;
			}
		}

        /// <summary>
        /// 根据歌手名称得到一个对象实体
        /// </summary>
        public MyMusic.Model.Singer GetModelBySingerName(string nSingerName)
        {

            // Same mapping as GetModel, keyed on the name instead of ID.
            StringBuilder strSql = new StringBuilder();
            // With no ORDER BY, if several rows share the name, SQL Server may return any one of
            // them.
            strSql.Append("select  top 1 ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate from Singer ");
            strSql.Append(" where SingerName=@SingerName ");
            SqlParameter[] parameters = {
					new SqlParameter("@SingerName", SqlDbType.NVarChar,50)			};
            parameters[0].Value = nSingerName;

            MyMusic.Model.Singer model = new MyMusic.Model.Singer();
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["ID"].ToString() != "")
                {
                    model.ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                }
                if (ds.Tables[0].Rows[0]["SingerID"].ToString() != "")
                {
                    model.SingerID = int.Parse(ds.Tables[0].Rows[0]["SingerID"].ToString());
                }
                model.SingerName = ds.Tables[0].Rows[0]["SingerName"].ToString();
                model.SingerEnName = ds.Tables[0].Rows[0]["SingerEnName"].ToString();
                model.SingerPhoto = ds.Tables[0].Rows[0]["SingerPhoto"].ToString();
                model.DefaultCode = ds.Tables[0].Rows[0]["DefaultCode"].ToString();
                if (ds.Tables[0].Rows[0]["SingerTypeID"].ToString() != "")
                {
                    model.SingerTypeID = int.Parse(ds.Tables[0].Rows[0]["SingerTypeID"].ToString());
                }
                if (ds.Tables[0].Rows[0]["ShowNum"].ToString() != "")
                {
                    model.ShowNum = int.Parse(ds.Tables[0].Rows[0]["ShowNum"].ToString());
                }
                if (ds.Tables[0].Rows[0]["Buck"].ToString() != "")
                {
                    model.Buck = int.Parse(ds.Tables[0].Rows[0]["Buck"].ToString());
                }
                if (ds.Tables[0].Rows[0]["Hold"].ToString() != "")
                {
                    model.Hold = int.Parse(ds.Tables[0].Rows[0]["Hold"].ToString());
                }
                model.Remark = ds.Tables[0].Rows[0]["Remark"].ToString();
                if (ds.Tables[0].Rows[0]["CreateDate"].ToString() != "")
                {
                    model.CreateDate = DateTime.Parse(ds.Tables[0].Rows[0]["CreateDate"].ToString());
                }
                return model;
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public MyMusic.Model.Singer GetModelBySingerID(int singerID)
		{
			
			// Same mapping keyed on SingerID. On a match, the singer type is loaded as well.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate");
			strSql.Append(" from Singer");
			strSql.Append(" where SingerID=@SingerID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SingerID", SqlDbType.Int , 4)			};
			parameters[0].Value =singerID;

			MyMusic.Model.Singer model=new MyMusic.Model.Singer();
			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			if(ds.Tables[0].Rows.Count>0)
			{
				if(ds.Tables[0].Rows[0]["ID"].ToString()!="")
				{
					model.ID=int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["SingerID"].ToString()!="")
				{
					model.SingerID=int.Parse(ds.Tables[0].Rows[0]["SingerID"].ToString());
				}
				model.SingerName=ds.Tables[0].Rows[0]["SingerName"].ToString();
				model.SingerEnName=ds.Tables[0].Rows[0]["SingerEnName"].ToString();
				model.SingerPhoto=ds.Tables[0].Rows[0]["SingerPhoto"].ToString();
				model.DefaultCode=ds.Tables[0].Rows[0]["DefaultCode"].ToString();
				if(ds.Tables[0].Rows[0]["SingerTypeID"].ToString()!="")
				{
					model.SingerTypeID=int.Parse(ds.Tables[0].Rows[0]["SingerTypeID"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ShowNum"].ToString()!="")
				{
					model.ShowNum=int.Parse(ds.Tables[0].Rows[0]["ShowNum"].ToString());
				}
				if(ds.Tables[0].Rows[0]["Buck"].ToString()!="")
				{
					model.Buck=int.Parse(ds.Tables[0].Rows[0]["Buck"].ToString());
				}
				if(ds.Tables[0].Rows[0]["Hold"].ToString()!="")
				{
					model.Hold=int.Parse(ds.Tables[0].Rows[0]["Hold"].ToString());
				}
				model.Remark=ds.Tables[0].Rows[0]["Remark"].ToString();
				if(ds.Tables[0].Rows[0]["CreateDate"].ToString()!="")
				{
					model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[0]["CreateDate"].ToString());
				}
                // SingerTypeID is nullable. A NULL or 0 type skips the lookup and leaves
                // SingerType unset. Otherwise the stored value is passed to GetModelByGenCode as
                // the type's code.
                if (model.SingerTypeID != null && model.SingerTypeID != 0)
                {
                    SingerType dalSingerType = new SingerType();
                    model.SingerType = dalSingerType.GetModelByGenCode(model.SingerTypeID.Value);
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
			// Returns all columns of matching rows. strWhere is appended verbatim after "where",
			// so it must be a complete SQL condition. A blank or whitespace-only string omits the
			// clause and returns every row. A null string throws at Trim.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate ");
			strSql.Append(" FROM Singer ");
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
			// Same as GetList(string), with an optional row limit.
			StringBuilder strSql=new StringBuilder();
		    // Zero means no limit. For example, nTop = 10 produces "select  top 10 ID,…", and nTop
		    // = 0 produces a plain select.
		    if(nTop!=0)
			{
			strSql.Append("select  top "+nTop.ToString()+" ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate ");
			}
			else
			{
			strSql.Append("Select ID,SingerID,SingerName,SingerEnName,SingerPhoto,DefaultCode,SingerTypeID,ShowNum,Buck,Hold,Remark,CreateDate  ");
			}
			strSql.Append(" from Singer");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			// Neither overload adds an ORDER BY, so with a top limit, which rows come back is up
			// to the server.
			return DbHelperSQL.Query(strSql.ToString());
		}

	}
}
