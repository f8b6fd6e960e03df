/*
 * Business-layer wrapper for singer types, with a single MyMusic.DAL.SingerType instance doing the
 * data access. Add inserts only names that Exists(string) does not find. The ...ByCache methods
 * read Common.DataCache before falling back to the DAL. The two GetModelList overloads differ only
 * in which DAL query they call, and GetModelListByCache caches the nTop overload's result under a
 * key built from its arguments.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// SingerType
	/// </summary>
	public class SingerType
	{
		private readonly MyMusic.DAL.SingerType dal=new MyMusic.DAL.SingerType();
		public SingerType()
		{}
		#region  BasicMethod

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
			return dal.GetMaxId();
		}
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int ID)
        {
            return dal.Exists(ID);
        }
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string nName)
		{
			return dal.Exists(nName);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.SingerType model)
		{
            // For a duplicate SingerTypeName it returns 0 with no insert; otherwise the result of
            // dal.Add is passed back.
            if (!Exists(model.SingerTypeName))
                return dal.Add(model);
            else
                return 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.SingerType model)
		{
			dal.Update(model);
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			dal.Delete(ID);
		}

        /// <summary>
        /// 根据ID获取一个实体
        /// </summary>
        public MyMusic.Model.SingerType GetModel(int ID)
        {
            return dal.GetModel(ID);
        }

		/// <summary>
		/// 根据ID获取一个实体
		/// </summary>
		public MyMusic.Model.SingerType GetModelByCache(int ID)
		{
			// ID 3 gives the key "SingerTypeModel-3". The same number in GetModelByGenCodeCache
			// uses "SingerTypeModel-G-3", which is a separate entry.
			string key = "SingerTypeModel-" +ID;
			object objModel = Common.DataCache.GetCache(key); 
			if (objModel == null)
			{
				// If the DAL throws, objModel stays null and null is returned. A null result is
				// also left uncached, so the next call queries again.
				try
				{
					objModel = dal.GetModel(ID);
					if (objModel != null)
					{
						// ModelCache from config is taken as minutes. With 15, the entry expires
						// fifteen minutes after it is stored.
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (MyMusic.Model.SingerType)objModel;
		}

        /// <summary>
        /// 根据SingerTypeID获取一个实体
        /// </summary>
        public MyMusic.Model.SingerType GetModelByGenCodeCache(int SingerTypeID)
        {
            string key = "SingerTypeModel-G-" + SingerTypeID;
            object objModel = Common.DataCache.GetCache(key);
            if (objModel == null)
            {
                try
                {
                    // Looks up by SingerTypeID through dal.GetModelByGenCode, with the same
                    // caching rules as GetModelByCache.
                    objModel = dal.GetModelByGenCode(SingerTypeID);
                    if (objModel != null)
                    {
                        int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
                        Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (MyMusic.Model.SingerType)objModel;
        }


		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}
		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int nTop,string strWhere)
		{
			// Passes nTop and the filter to the DAL unchanged.
			return dal.GetList(nTop,strWhere);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.SingerType> GetModelList(string strWhere)
		{
			DataSet ds = dal.GetList(strWhere);
			List<MyMusic.Model.SingerType> modelList = new List<MyMusic.Model.SingerType>();
			// Only the first table is read; no rows give an empty list.
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.SingerType model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.SingerType();
					// DBNull reads as an empty string, so null ID, SingerTypeID and SortNum cells
					// keep the model's defaults. A non-numeric value makes int.Parse throw.
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["SingerTypeID"].ToString()!="")
					{
						model.SingerTypeID=int.Parse(ds.Tables[0].Rows[n]["SingerTypeID"].ToString());
					}
					// Copied with no check, so a null name becomes an empty string.
					model.SingerTypeName=ds.Tables[0].Rows[n]["SingerTypeName"].ToString();
					if(ds.Tables[0].Rows[n]["SortNum"].ToString()!="")
					{
						model.SortNum=int.Parse(ds.Tables[0].Rows[n]["SortNum"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.SingerType> GetModelList(int nTop,string strWhere)
		{
			// Same mapping as the overload above, over the rows from the DAL's nTop query.
			DataSet ds = dal.GetList(nTop,strWhere);
			List<MyMusic.Model.SingerType> modelList = new List<MyMusic.Model.SingerType>();
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.SingerType model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.SingerType();
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["SingerTypeID"].ToString()!="")
					{
						model.SingerTypeID=int.Parse(ds.Tables[0].Rows[n]["SingerTypeID"].ToString());
					}
					model.SingerTypeName=ds.Tables[0].Rows[n]["SingerTypeName"].ToString();
					if(ds.Tables[0].Rows[n]["SortNum"].ToString()!="")
					{
						model.SortNum=int.Parse(ds.Tables[0].Rows[n]["SortNum"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}



		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.SingerType> GetModelListByCache(int nTop,string nWhere)
		{
			// The filter goes into the key as given. For example, nTop 10 and "Name='a'" give
			// "SingerTypeModelList-10Name='a'".
			string key = "SingerTypeModelList-" +nTop+ nWhere;
			object objModel = Common.DataCache.GetCache(key); 
			if (objModel == null)
			{
				try
				{
					// GetModelList never returns null, so an empty list is cached as well and
					// returned until it expires. An exception leaves null as the result.
					objModel = GetModelList(nTop,nWhere);
					if (objModel != null)
					{
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (List<MyMusic.Model.SingerType>)objModel;
		}


		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetAllList()
		{
			// Forwards an empty filter to GetList.
			return GetList("");
		}

		#endregion  BasicMethod
	}
}
