/*
 * Business-layer wrapper for comment rows. Delete passes straight to the data layer, and ToList
 * maps the first table of a DataSet into Comment models. Numeric and date columns are parsed only
 * when their text is non-empty, so a DBNull, which ToString turns into "", leaves the model's
 * default. Text columns are copied as their string form, with DBNull becoming "".
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// Comment
	/// </summary>
	public class Comment
	{
		private readonly MyMusic.DAL.Comment dal=new MyMusic.DAL.Comment();
		public Comment()
		{}
		#region  BasicMethod

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int ID)
		{
			
			dal.Delete(ID);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<MyMusic.Model.Comment> ToList(DataSet ds)
		{
			List<MyMusic.Model.Comment> modelList = new List<MyMusic.Model.Comment>();
			// Only Tables[0] is read; an empty table gives an empty list, not null.
			int rowsCount = ds.Tables[0].Rows.Count;
			if (rowsCount > 0)
			{
				MyMusic.Model.Comment model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new MyMusic.Model.Comment();
					// The empty-text check skips DBNull columns; a non-numeric value would still
					// make int.Parse throw.
					if(ds.Tables[0].Rows[n]["ID"].ToString()!="")
					{
						model.ID=int.Parse(ds.Tables[0].Rows[n]["ID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["CommentID"].ToString()!="")
					{
						model.CommentID=int.Parse(ds.Tables[0].Rows[n]["CommentID"].ToString());
					}
					// Content and IPAdress are copied as text with no empty check, since "" is a
					// valid string value.
					model.CommentContent=ds.Tables[0].Rows[n]["CommentContent"].ToString();
					if(ds.Tables[0].Rows[n]["ObjID"].ToString()!="")
					{
						model.ObjID=int.Parse(ds.Tables[0].Rows[n]["ObjID"].ToString());
					}
					if(ds.Tables[0].Rows[n]["ObjType"].ToString()!="")
					{
						model.ObjType=int.Parse(ds.Tables[0].Rows[n]["ObjType"].ToString());
					}
					model.IPAdress=ds.Tables[0].Rows[n]["IPAdress"].ToString();
					if(ds.Tables[0].Rows[n]["CreateDate"].ToString()!="")
					{
						// DateTime.Parse reads the column's string form using the current culture.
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
