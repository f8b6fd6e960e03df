/*
 * Business-layer wrapper for the chart-list (BangList) table: one MyMusic.DAL.BangList instance
 * does all the data access, and each method either forwards to it or adds a step on top. Add
 * refuses a name that Exists(string) already finds. The ...ByCache methods read Common.DataCache
 * first and go to the DAL only on a miss. The list methods turn the DAL's DataSet into Model
 * objects row by row. Cached entries are keyed by a prefix plus the lookup value and expire after
 * the configured ModelCache minutes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// BangList
	/// </summary>
	public class BangList
	{
		/// <summary>
		/// The only field, created with each instance, so every query in this class goes through
		/// it.
		/// </summary>
		private readonly MyMusic.DAL.BangList dal=new MyMusic.DAL.BangList();
		public BangList()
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
		public int  Add(MyMusic.Model.BangList model)
		{
            // Returns 0 without inserting when a row with this BangListName already exists;
            // otherwise returns whatever dal.Add returns.
            if (!Exists(model.BangListName))
                return dal.Add(model);
            else
                return 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.BangList model)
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
        public MyMusic.Model.BangList GetModel(int ID)
        {
            return dal.GetModel(ID);
        }

		/// <summary>
		/// 根据ID获取一个实体
		/// </summary>
		public MyMusic.Model.BangList GetModelByCache(int ID)
		{
			// ID 7 gives the key "BangListModel-7". GetModelByBangListIDCache uses
			// "BangListModel-BYBANGLISTID-7" for the same number, so the two lookups never share
			// an entry.
			string key = "BangListModel-" +ID;
			object objModel = Common.DataCache.GetCache(key); 
			// On a miss the DAL is queried. If it throws, the empty catch leaves objModel null and
			// the method returns null.
			if (objModel == null)
			{
				try
				{
					objModel = dal.GetModel(ID);
					// Only non-null models are stored, so an ID with no row reaches the DAL again
					// on every call.
					if (objModel != null)
					{
						// ModelCache is read from config on each miss and taken as minutes. With
						// 10, the entry expires ten minutes after it is stored.
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (MyMusic.Model.BangList)objModel;
		}

        /// <summary>
        /// 根据BangListID获取一个实体
        /// </summary>
        public MyMusic.Model.BangList GetModelByBangListIDCache(int BangListID)
        {
            string key = "BangListModel-BYBANGLISTID-" + BangListID;
            object objModel = Common.DataCache.GetCache(key);
            if (objModel == null)
            {
                try
                {
                    // Same miss, store and expiry steps as GetModelByCache, but the lookup is by
                    // BangListID through dal.GetModelByBangListID.
                    objModel = dal.GetModelByBangListID(BangListID);
                    if (objModel != null)
                    {
                        int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
                        Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (MyMusic.Model.BangList)objModel;
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<MyMusic.Model.BangList> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            List<MyMusic.Model.BangList> modelList = new List<MyMusic.Model.BangList>();
            // Only the first table is read; a result with no rows gives an empty list, not null.
            int rowsCount = ds.Tables[0].Rows.Count;
            if (rowsCount > 0)
            {
                MyMusic.Model.BangList model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new MyMusic.Model.BangList();
                    // A DBNull cell turns into an empty string through ToString, so null numeric
                    // and date cells keep the model's default. A non-empty value that isn't a
                    // number makes int.Parse throw.
                    if (ds.Tables[0].Rows[n]["ID"].ToString() != "")
                    {
                        model.ID = int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["BangListID"].ToString() != "")
                    {
                        model.BangListID = int.Parse(ds.Tables[0].Rows[n]["BangListID"].ToString());
                    }
                    // Text columns are copied without the empty check, so a null name becomes an
                    // empty string.
                    model.BangListName = ds.Tables[0].Rows[n]["BangListName"].ToString();
                    if (ds.Tables[0].Rows[n]["CreateDate"].ToString() != "")
                    {
                        model.CreateDate = DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["InTop"].ToString() != "")
                    {
                        // bool.Parse takes the text True or False in any case, which is what a
                        // boolean column gives through ToString; other text such as 1 throws.
                        model.InTop = bool.Parse(ds.Tables[0].Rows[n]["InTop"].ToString());
                    }
                    modelList.Add(model);
                }
            }
            return modelList;
        }

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.BangList> ToList(DataSet ds)
		{
			// Applies the same row mapping to a DataSet the caller already has. Its first table
			// needs the ID, BangListID, BangListName, CreateDate and InTop columns, or the DataRow
			// indexer throws.
			List<MyMusic.Model.BangList> modelList = new List<MyMusic.Model.BangList>();
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.BangList model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.BangList();
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["BangListID"].ToString()!="")
					{
						model.BangListID=int.Parse(ds.Tables[0].Rows[n]["BangListID"].ToString());
					}
					model.BangListName=ds.Tables[0].Rows[n]["BangListName"].ToString();
					if(ds.Tables[0].Rows[n]["CreateDate"].ToString()!="")
					{
						model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
					}
					if(ds.Tables[0].Rows[n]["InTop"].ToString()!="")
					{
						model.InTop=bool.Parse(ds.Tables[0].Rows[n]["InTop"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.BangList> GetModelList(int nTop,string strWhere)
		{
			// Same mapping again, over the rows from the DAL's nTop query.
			DataSet ds = dal.GetList(nTop,strWhere);
			List<MyMusic.Model.BangList> modelList = new List<MyMusic.Model.BangList>();
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.BangList model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.BangList();
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["BangListID"].ToString()!="")
					{
						model.BangListID=int.Parse(ds.Tables[0].Rows[n]["BangListID"].ToString());
					}
					model.BangListName=ds.Tables[0].Rows[n]["BangListName"].ToString();
					if(ds.Tables[0].Rows[n]["CreateDate"].ToString()!="")
					{
						model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
					}
					if(ds.Tables[0].Rows[n]["InTop"].ToString()!="")
					{
						model.InTop=bool.Parse(ds.Tables[0].Rows[n]["InTop"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}



		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.BangList> GetModelListByCache(int nTop,string nWhere)
		{
			// The key is the prefix, then nTop, then the filter as given. For example, 20 and
			// "InTop=1" give "BangListModelList-20InTop=1" (GetModelByCache's "BangListModel-" keys
			// are apart).
			string key = "BangListModelList-" +nTop+ nWhere;
			// GetModelList never returns null, so an empty list is cached too and served until it
			// expires. An exception leaves null as the result.
			object objModel = Common.DataCache.GetCache(key); 
			if (objModel == null)
			{
				try
				{
					objModel = GetModelList(nTop,nWhere);
					if (objModel != null)
					{
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (List<MyMusic.Model.BangList>)objModel;
		}


		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetAllList()
		{
			// Passes an empty filter through GetList to the DAL.
			return GetList("");
		}

		#endregion  BasicMethod
	}
}
