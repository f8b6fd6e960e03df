/*
 * Business layer for songs: updates, deletes and queries pass to the Music data-access object.
 * When a song has a nonzero SingerID, the singer is loaded through the Singer business class and
 * attached. Lists are built from the first table of the data-access DataSet. GetModelListByCache
 * keeps those lists in Common.DataCache under a key made from the row limit and the filter.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// Music
	/// </summary>
	public class Music
	{
		private readonly MyMusic.DAL.Music dal=new MyMusic.DAL.Music();
		public Music()
		{}
		#region  BasicMethod

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.Music model)
		{
			dal.Update(model);
		}

		/// <summary>
		/// 根据歌曲ID删除一条数据
		/// </summary>
		public void DeleteByMusicID(int MusicID)
		{
			dal.DeleteByMusicID(MusicID);
		}

		/// <summary>
		/// 根据歌曲ID获取一个实体(含歌手)，无则为null
		/// </summary>
		public MyMusic.Model.Music GetModelByMusicID(int MusicID)
		{
			MyMusic.Model.Music model = dal.GetModelByMusicID(MusicID);
			// A null or zero SingerID means there is no singer. Otherwise the singer is fetched
			// without the cache, which costs one query per call.
			if (model != null && model.SingerID != null && model.SingerID != 0)
			{
				Singer singerbll = new Singer();
				model.Singer = singerbll.GetModelBySingerID(model.SingerID.Value);
			}
			return model;
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public List<MyMusic.Model.Music> GetModelList(int nTop,string strWhere)
		{
			return ToList(dal.GetList(nTop,strWhere));
		}

		/// <summary>
		/// 获得数据列表(含歌手)；空值的列保持默认值
		/// </summary>
		public List<MyMusic.Model.Music> ToList(DataSet ds)
		{
			List<MyMusic.Model.Music> modelList = new List<MyMusic.Model.Music>();
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.Music model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = dal.ToModel(ds.Tables[0].Rows[n]);
					// Each row that has a singer costs one more query, because the uncached singer
					// lookup runs once per row.
					if (model.SingerID != null && model.SingerID != 0)
					{
						Singer singerbll = new Singer();
						model.Singer = singerbll.GetModelBySingerID(model.SingerID.Value);
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}

		/// <summary>
		/// 获得数据列表(缓存)
		/// </summary>
		public List<MyMusic.Model.Music> GetModelListByCache(int nTop,string nWhere)
		{
			// For nTop 10 and nWhere "ID>5" the key is "MusicModelList-10ID>5". A cache hit is
			// returned without touching the database.
			string key = "MusicModelList-" +nTop+ nWhere;
			object objModel = Common.DataCache.GetCache(key); 
			if (objModel == null)
			{
				try
				{
					objModel = GetModelList(nTop,nWhere);
					if (objModel != null)
					{
						// The lifetime in minutes is read from the ModelCache setting on each
						// miss. If loading throws, nothing is cached and the method returns null.
						int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
						Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
					}
				}
				catch{}
			}
			return (List<MyMusic.Model.Music>)objModel;
		}

		#endregion  BasicMethod
	}
}
