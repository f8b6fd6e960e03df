/*
 * Business-layer wrapper for the table that links charts to songs, with one
 * MyMusic.DAL.MusicForBang instance doing all data access. Each method either forwards to it,
 * caches a single model by ID in Common.DataCache, or maps the DAL's DataSet into Model objects.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// MusicForBang
	/// </summary>
	public class MusicForBang
	{
		private readonly MyMusic.DAL.MusicForBang dal=new MyMusic.DAL.MusicForBang();
		public MusicForBang()
		{}
		#region  BasicMethod

		/// <summary>
		/// 得到最大ID
		/// </summary>
		public int GetMaxId()
		{
			return dal.GetMaxId();
		}
		public bool Exists(int ID)
		{
			return dal.Exists(ID);
		}
        public bool Exists(int BangListID, int MusicID)
        {
            // True when a row already links this BangListID to this MusicID.
            return dal.Exists(BangListID,MusicID);
        }
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.MusicForBang model)
		{
                // Unlike BangList.Add and SingerType.Add, this inserts without checking first. Callers that
                // want one entry per chart and song must call Exists(BangListID, MusicID)
                // themselves.
                return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.MusicForBang model)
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
        public MyMusic.Model.MusicForBang GetModel(int ID)
        {
            return dal.GetModel(ID);
        }

		/// <summary>
		/// 根据ID获取一个实体
		/// </summary>
		public MyMusic.Model.MusicForBang GetModelByCache(int ID)
		{
			// ID 12 gives the key "MusicForBangModel-12". A DAL exception is swallowed and yields
			// null. A null model is not cached, so a missing ID queries the DAL on every call.
			string key = "MusicForBangModel-" +ID;
			object objModel = Common.DataCache.GetCache(key); 
			if (objModel == null)
			{
				try
				{
					objModel = dal.GetModel(ID);
					if (objModel != null)
					{
						// The entry lasts the configured ModelCache minutes from the time it is
						// stored.
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (MyMusic.Model.MusicForBang)objModel;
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
		public List<MyMusic.Model.MusicForBang> GetModelList(string strWhere)
		{
			DataSet ds = dal.GetList(strWhere);
			List<MyMusic.Model.MusicForBang> modelList = new List<MyMusic.Model.MusicForBang>();
			// Only the first table is read; no rows give an empty list.
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.MusicForBang model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.MusicForBang();
					// Every column here goes through the empty-string check, so a DBNull cell
					// leaves that property at its default. Only a value that isn't a number or
					// date throws.
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["MfbID"].ToString()!="")
					{
						model.MfbID=int.Parse(ds.Tables[0].Rows[n]["MfbID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["MusicID"].ToString()!="")
					{
						model.MusicID=int.Parse(ds.Tables[0].Rows[n]["MusicID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["BangListID"].ToString()!="")
					{
						model.BangListID=int.Parse(ds.Tables[0].Rows[n]["BangListID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["CreateDate"].ToString()!="")
					{
						model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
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
