/*
 * Business layer for singers: simple calls pass straight to the Singer data-access object. List
 * reads turn the first table of its DataSet into models and attach each singer's type from the
 * cached SingerType lookup. Two reads keep results in Common.DataCache: a single singer keyed by
 * its SingerID, and a list keyed by row limit plus filter. Both expire after the ModelCache
 * setting in minutes. The Music business class calls the uncached GetModelBySingerID for every
 * song that has a singer.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// Singer
	/// </summary>
	public class Singer
	{
		private readonly MyMusic.DAL.Singer dal=new MyMusic.DAL.Singer();
		public Singer()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string nSingerName)
		{
			// Looks the singer up by name, not by ID.
			return dal.Exists(nSingerName);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.Singer model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.Singer model)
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
		public MyMusic.Model.Singer GetModel(int ID)
		{
			return dal.GetModel(ID);
		}

		/// <summary>
		/// 根据歌手ID获取一个实体(含歌手分类)
		/// </summary>
		public MyMusic.Model.Singer GetModelBySingerID(int singerID)
		{
			// Not cached, so every call queries the database.
			return dal.GetModelBySingerID(singerID);
		}

		/// <summary>
		/// 根据歌手ID获取一个实体(缓存)
		/// </summary>
		public MyMusic.Model.Singer GetModelBySingerIDCache(int singerID)
		{
			// For singerID 7 the key is "SingerModel-BYSINGERID-7". A null from the data layer is
			// not stored, so a missing singer is queried again on every call. A load that throws
			// also gives null.
			string key = "SingerModel-BYSINGERID-" + singerID;
			object objModel = Common.DataCache.GetCache(key);
			if (objModel == null)
			{
				try
				{
					objModel = dal.GetModelBySingerID(singerID);
					if (objModel != null)
					{
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (MyMusic.Model.Singer)objModel;
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public List<MyMusic.Model.Singer> GetModelList(int nTop,string strWhere)
		{
			return ToModelList(dal.GetList(nTop,strWhere));
		}

		/// <summary>
		/// 获得数据列表(含歌手分类)
		/// </summary>
		public List<MyMusic.Model.Singer> ToModelList(DataSet ds)
		{
			List<MyMusic.Model.Singer> modelList = new List<MyMusic.Model.Singer>();
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.Singer model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.Singer();
					// Each column is read by name, so a DataSet that lacks any of these columns
					// throws. A DBNull cell turns into "" through ToString and leaves the model's
					// default value. A non-empty cell that is not a number makes int.Parse throw.
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["SingerID"].ToString()!="")
					{
						model.SingerID=int.Parse(ds.Tables[0].Rows[n]["SingerID"].ToString());
					}
					// Text columns are copied as they are, so DBNull becomes an empty string
					// rather than null.
					model.SingerName=ds.Tables[0].Rows[n]["SingerName"].ToString();
					model.SingerEnName=ds.Tables[0].Rows[n]["SingerEnName"].ToString();
					model.SingerPhoto=ds.Tables[0].Rows[n]["SingerPhoto"].ToString();
					model.DefaultCode=ds.Tables[0].Rows[n]["DefaultCode"].ToString();
					if(ds.Tables[0].Rows[n]["SingerTypeID"].ToString()!="")
					{
						model.SingerTypeID=int.Parse(ds.Tables[0].Rows[n]["SingerTypeID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["ShowNum"].ToString()!="")
					{
						model.ShowNum=int.Parse(ds.Tables[0].Rows[n]["ShowNum"].ToString());
					}
					if(ds.Tables[0].Rows[n]["Buck"].ToString()!="")
					{
						model.Buck=int.Parse(ds.Tables[0].Rows[n]["Buck"].ToString());
					}
					if(ds.Tables[0].Rows[n]["Hold"].ToString()!="")
					{
						model.Hold=int.Parse(ds.Tables[0].Rows[n]["Hold"].ToString());
					}
					model.Remark=ds.Tables[0].Rows[n]["Remark"].ToString();
					if(ds.Tables[0].Rows[n]["CreateDate"].ToString()!="")
					{
						model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
					}
					// Only a nonzero SingerTypeID gets a type, fetched with
					// GetModelByGenCodeCache. A null or zero value leaves SingerType unset.
					if (model.SingerTypeID != null && model.SingerTypeID != 0)
					{
						SingerType singerTypebll = new SingerType();
						model.SingerType = singerTypebll.GetModelByGenCodeCache(model.SingerTypeID.Value);
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}

		/// <summary>
		/// 获得数据列表(缓存)
		/// </summary>
		public List<MyMusic.Model.Singer> GetModelListByCache(int nTop,string nWhere)
		{
			// Same scheme as the single-singer cache: for nTop 5 and an empty filter the key is
			// "SingerModelList-5". On a miss, GetModelList builds the list and it is kept for
			// ModelCache minutes. A load that throws returns null.
			string key = "SingerModelList-" +nTop+ nWhere;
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
			return (List<MyMusic.Model.Singer>)objModel;
		}

		#endregion  BasicMethod
	}
}
