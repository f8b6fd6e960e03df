/*
 * Business-layer wrapper for albums (Special), with one MyMusic.DAL.Special instance handling the
 * data access; most methods forward their arguments to it. Add fills in an issuing date when the
 * model's date is out of range. GetModelByCache and GetModelListByCache read Common.DataCache
 * before the DAL. The nTop list overload and ToModelList also load each album's singer through a
 * Singer instance, so lists cached by GetModelListByCache carry their Singer models.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
    /// <summary>
    /// Special
    /// </summary>
    public class Special
    {
        /// <summary>
        /// The only field, created per instance; apart from Common.DataCache this class keeps no
        /// shared state.
        /// </summary>
        private readonly MyMusic.DAL.Special dal = new MyMusic.DAL.Special();
        public Special()
        { }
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
        public bool Exists(string nSpecialName, int nSingerID)
        {
            // Checks album name and singer together. Add does not call it, so callers who want one
            // album per name and singer must check first.
            return dal.Exists(nSpecialName, nSingerID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(MyMusic.Model.Special model)
        {
            // Only a date strictly between DateTime.MinValue and DateTime.MaxValue is kept. A
            // model whose issuing date was left unset fails this test and is stored with the
            // current time.
            if (!(model.IssuingDate > DateTime.MinValue && model.IssuingDate < DateTime.MaxValue))
                model.IssuingDate = DateTime.Now;
            // Returns whatever dal.Add returns; no duplicate check is made.
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(MyMusic.Model.Special model)
        {
            dal.Update(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void UpdateCount(int SpecialID)
        {
            // Takes a SpecialID, not the ID taken by Delete and GetModel.
            dal.UpdateCount(SpecialID);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int ID)
        {

            dal.Delete(ID);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void DeleteBySpecialID(int SpecialID)
        {

            // Deletes by SpecialID, whereas Delete takes the ID column.
            dal.DeleteBySpecialID(SpecialID);
        }

        /// <summary>
        /// 根据ID获取一个实体
        /// </summary>
        public MyMusic.Model.Special GetModel(int ID)
        {
            // Fetches by the ID column straight from the DAL, with no cache.
            return dal.GetModel(ID);
        }

        /// <summary>
        /// 根据专辑名称 和歌手ID 获取一个实体
        /// </summary>
        public MyMusic.Model.Special GetModel(string nSpecialName, int nSingerID)
        {
            // Looks up by album name and singer, the same pair that Exists(string, int) checks.
            return dal.GetModel(nSpecialName, nSingerID);

        }

        /// <summary>
        /// 根据专辑ID获取一个实体
        /// </summary>
        public MyMusic.Model.Special GetModelBySpecialID(int spID)
        {
            // Fetches by SpecialID, the same key that DeleteBySpecialID and UpdateCount take; the
            // result is not cached.
            return dal.GetModelBySpecialID(spID);

        }

        /// <summary>
        /// 根据ID获取一个实体
        /// </summary>
        public MyMusic.Model.Special GetModelByCache(int ID)
        {
            // ID 5 gives the key "SpecialModel-5". Only lookups by ID are cached; GetModel(string,
            // int) and GetModelBySpecialID go to the DAL every time.
            string key = "SpecialModel-" + ID;
            object objModel = Common.DataCache.GetCache(key);
            if (objModel == null)
            {
                // A DAL exception is swallowed, leaving objModel null. A null model isn't stored,
                // so a missing ID queries the DAL on each call.
                try
                {
                    objModel = dal.GetModel(ID);
                    if (objModel != null)
                    {
                        // ModelCache from config is used as minutes. With 30, the entry expires
                        // thirty minutes after it is stored.
                        int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
                        Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (MyMusic.Model.Special)objModel;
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
        public DataSet GetList(int nTop, string strWhere)
        {
            return dal.GetList(nTop, strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<MyMusic.Model.Special> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            List<MyMusic.Model.Special> modelList = new List<MyMusic.Model.Special>();
            // Only the first table is read; no rows give an empty list.
            int rowsCount = ds.Tables[0].Rows.Count;
            if (rowsCount > 0)
            {
                MyMusic.Model.Special model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new MyMusic.Model.Special();
                    // DBNull turns into an empty string through ToString, so null numeric and date
                    // cells leave the model's default. A non-empty value that doesn't parse
                    // throws.
                    if (ds.Tables[0].Rows[n]["ID"].ToString() != "")
                    {
                        model.ID = int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["SpecialID"].ToString() != "")
                    {
                        model.SpecialID = int.Parse(ds.Tables[0].Rows[n]["SpecialID"].ToString());
                    }
                    // Text columns are copied without a check; a null cell becomes an empty
                    // string.
                    model.SpecialName = ds.Tables[0].Rows[n]["SpecialName"].ToString();
                    model.SpecialPhoto = ds.Tables[0].Rows[n]["SpecialPhoto"].ToString();
                    model.SpecialStyle = ds.Tables[0].Rows[n]["SpecialStyle"].ToString();
                    if (ds.Tables[0].Rows[n]["SingerID"].ToString() != "")
                    {
                        model.SingerID = int.Parse(ds.Tables[0].Rows[n]["SingerID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["IssuingDate"].ToString() != "")
                    {
                        model.IssuingDate = DateTime.Parse(ds.Tables[0].Rows[n]["IssuingDate"].ToString());
                    }
                    model.Issue = ds.Tables[0].Rows[n]["Issue"].ToString();
                    if (ds.Tables[0].Rows[n]["ShowNum"].ToString() != "")
                    {
                        model.ShowNum = int.Parse(ds.Tables[0].Rows[n]["ShowNum"].ToString());
                    }
                    model.Remark = ds.Tables[0].Rows[n]["Remark"].ToString();
                    if (ds.Tables[0].Rows[n]["Language"].ToString() != "")
                    {
                        // Language is parsed as an integer, so the column must hold a number or be
                        // null.
                        model.Language = int.Parse(ds.Tables[0].Rows[n]["Language"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["CreateDate"].ToString() != "")
                    {
                        model.CreateDate = DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
                    }
                    // Unlike the nTop overload, this one leaves Singer unset.
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<MyMusic.Model.Special> GetModelList(int nTop, string strWhere)
        {
            // Rows come from the DAL's nTop query. The mapping matches GetModelList(string), plus
            // the singer lookup below.
            DataSet ds = dal.GetList(nTop, strWhere);
            List<MyMusic.Model.Special> modelList = new List<MyMusic.Model.Special>();
            int rowsCount = ds.Tables[0].Rows.Count;
            if (rowsCount > 0)
            {
                MyMusic.Model.Special model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new MyMusic.Model.Special();
                    if (ds.Tables[0].Rows[n]["ID"].ToString() != "")
                    {
                        model.ID = int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["SpecialID"].ToString() != "")
                    {
                        model.SpecialID = int.Parse(ds.Tables[0].Rows[n]["SpecialID"].ToString());
                    }
                    model.SpecialName = ds.Tables[0].Rows[n]["SpecialName"].ToString();
                    model.SpecialPhoto = ds.Tables[0].Rows[n]["SpecialPhoto"].ToString();
                    model.SpecialStyle = ds.Tables[0].Rows[n]["SpecialStyle"].ToString();
                    if (ds.Tables[0].Rows[n]["SingerID"].ToString() != "")
                    {
                        model.SingerID = int.Parse(ds.Tables[0].Rows[n]["SingerID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["IssuingDate"].ToString() != "")
                    {
                        model.IssuingDate = DateTime.Parse(ds.Tables[0].Rows[n]["IssuingDate"].ToString());
                    }
                    model.Issue = ds.Tables[0].Rows[n]["Issue"].ToString();
                    if (ds.Tables[0].Rows[n]["ShowNum"].ToString() != "")
                    {
                        model.ShowNum = int.Parse(ds.Tables[0].Rows[n]["ShowNum"].ToString());
                    }
                    model.Remark = ds.Tables[0].Rows[n]["Remark"].ToString();
                    if (ds.Tables[0].Rows[n]["Language"].ToString() != "")
                    {
                        model.Language = int.Parse(ds.Tables[0].Rows[n]["Language"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["CreateDate"].ToString() != "")
                    {
                        model.CreateDate = DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
                    }

                    // SingerID is nullable here. The null test guards .Value, and zero is treated
                    // as no singer. Every other row costs one GetModelBySingerID call on a new
                    // Singer instance; for example, eight rows with singers make eight lookups.
                    if (model.SingerID != null && model.SingerID!=0)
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
        /// 获得数据列表
        /// </summary>
        public List<MyMusic.Model.Special> ToModelList(DataSet ds)
        {
            // Maps a DataSet the caller already has, with the same columns and singer lookup as
            // GetModelList(int, string). The first table must have every column read below, or the
            // DataRow indexer throws.
            List<MyMusic.Model.Special> modelList = new List<MyMusic.Model.Special>();
            int rowsCount = ds.Tables[0].Rows.Count;
            if (rowsCount > 0)
            {
                MyMusic.Model.Special model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new MyMusic.Model.Special();
                    if (ds.Tables[0].Rows[n]["ID"].ToString() != "")
                    {
                        model.ID = int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["SpecialID"].ToString() != "")
                    {
                        model.SpecialID = int.Parse(ds.Tables[0].Rows[n]["SpecialID"].ToString());
                    }
                    model.SpecialName = ds.Tables[0].Rows[n]["SpecialName"].ToString();
                    model.SpecialPhoto = ds.Tables[0].Rows[n]["SpecialPhoto"].ToString();
                    model.SpecialStyle = ds.Tables[0].Rows[n]["SpecialStyle"].ToString();
                    if (ds.Tables[0].Rows[n]["SingerID"].ToString() != "")
                    {
                        model.SingerID = int.Parse(ds.Tables[0].Rows[n]["SingerID"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["IssuingDate"].ToString() != "")
                    {
                        model.IssuingDate = DateTime.Parse(ds.Tables[0].Rows[n]["IssuingDate"].ToString());
                    }
                    model.Issue = ds.Tables[0].Rows[n]["Issue"].ToString();
                    if (ds.Tables[0].Rows[n]["ShowNum"].ToString() != "")
                    {
                        model.ShowNum = int.Parse(ds.Tables[0].Rows[n]["ShowNum"].ToString());
                    }
                    model.Remark = ds.Tables[0].Rows[n]["Remark"].ToString();
                    if (ds.Tables[0].Rows[n]["Language"].ToString() != "")
                    {
                        model.Language = int.Parse(ds.Tables[0].Rows[n]["Language"].ToString());
                    }
                    if (ds.Tables[0].Rows[n]["CreateDate"].ToString() != "")
                    {
                        model.CreateDate = DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
                    }

                    // Same rule as above: a null or zero SingerID leaves Singer unset, and any
                    // other value costs one singer lookup.
                    if (model.SingerID != null && model.SingerID!=0)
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
        /// 获得数据列表
        /// </summary>
        public List<MyMusic.Model.Special> GetModelListByCache(int nTop, string nWhere)
        {
            // The key is "SpecialModelList-" followed by nTop and the filter as given. For
            // example, 8 and "SingerID=2" give "SpecialModelList-8SingerID=2".
            string key = "SpecialModelList-" + nTop + nWhere;
            // The cached list comes from the nTop overload, so it holds Singer models as they were
            // when the list was stored.
            object objModel = Common.DataCache.GetCache(key);
            if (objModel == null)
            {
                try
                {
                    // GetModelList returns an empty list rather than null, so empty results are
                    // cached too. An exception, including one from a singer lookup, leaves null as
                    // the result.
                    objModel = GetModelList(nTop, nWhere);
                    if (objModel != null)
                    {
                        int ModelCache = Common.ConfigHelper.GetConfigInt("ModelCache");
                        Common.DataCache.SetCache(key, objModel, DateTime.Now.AddMinutes(ModelCache), TimeSpan.Zero);
                    }
                }
                catch { }
            }
            return (List<MyMusic.Model.Special>)objModel;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Passes an empty filter to GetList.
            return GetList("");
        }

        #endregion  BasicMethod
    }
}
