/*
 * Toggles whether an object is recommended and returns a colored label for the new state. If a row
 * already exists for the type and id pair, it is deleted. Otherwise a new row is added. For type 2
 * the new row takes its language from the Special found by that id, and stays 0 when none is
 * found.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// CommendObj
	/// </summary>
	public class CommendObj
	{
		private readonly MyMusic.DAL.CommendObj dal=new MyMusic.DAL.CommendObj();
		public CommendObj()
		{}
		#region  BasicMethod

		/// <summary>
		/// 该对象是否已推荐
		/// </summary>
		public bool Exists(int ObjType, int ObjID)
		{
			return dal.Exists(ObjType, ObjID);
		}

		/// <summary>
		/// 切换推荐状态，返回新状态的标签HTML(已推荐/未推荐)
		/// </summary>
		public string DoRecommend(int ObjType, int ObjID)
		{
			if (dal.Exists(ObjType, ObjID))
			{
				dal.Delete(ObjType, ObjID);
				return "<font color=\"#ef9c60\">未推荐</font>";
			}
			MyMusic.Model.CommendObj model = new MyMusic.Model.CommendObj();
			model.ObjType = ObjType;
			model.ObjID = ObjID;
			// 0 is the language for every type other than 2, and for type 2 when no Special
			// matches the id.
			model.Language = 0;
			// 推荐专辑时记下专辑的语种
			if (ObjType == 2)
			{
				MyMusic.Model.Special special = new Special().GetModelBySpecialID(ObjID);
				if (special != null)
					model.Language = special.Language;
			}
			// The creation time comes from the server's local clock.
			model.CreateDate = DateTime.Now;
			dal.Add(model);
			return "<font color=\"#60b1ef\">已推荐</font>";
		}

		#endregion  BasicMethod
	}
}
