/*
 * Business layer for site links. Add, Update, Delete and GetModel pass straight through to the
 * data layer. ToList maps the first table of a DataSet into SiteLink models, parsing numeric and
 * date columns only when their text is non-empty, so DBNull values keep the model's defaults.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// SiteLink
	/// </summary>
	public class SiteLink
	{
		private readonly MyMusic.DAL.SiteLink dal=new MyMusic.DAL.SiteLink();
		public SiteLink()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.SiteLink model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.SiteLink model)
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
		public MyMusic.Model.SiteLink GetModel(int ID)
		{
			return dal.GetModel(ID);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.SiteLink> ToList(DataSet ds)
		{
			List<MyMusic.Model.SiteLink> modelList = new List<MyMusic.Model.SiteLink>();
			// Only Tables[0] is read; with no rows the result is an empty list.
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.SiteLink model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.SiteLink();
					// DBNull.ToString() gives "", so a null ID or LinkID leaves the default; a
					// non-numeric value would make int.Parse throw.
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["LinkID"].ToString()!="")
					{
						model.LinkID=int.Parse(ds.Tables[0].Rows[n]["LinkID"].ToString());
					}
					// SiteName and SiteDomian are copied as text, with DBNull becoming "".
					model.SiteName=ds.Tables[0].Rows[n]["SiteName"].ToString();
					model.SiteDomian=ds.Tables[0].Rows[n]["SiteDomian"].ToString();
					if(ds.Tables[0].Rows[n]["CreateDate"].ToString()!="")
					{
						// The date is parsed from its string form with the current culture.
						model.CreateDate=DateTime.Parse(ds.Tables[0].Rows[n]["CreateDate"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}

		#endregion  BasicMethod
	}
}
