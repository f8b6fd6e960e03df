using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// Manager
	/// </summary>
	public class Manager
	{
		private readonly MyMusic.DAL.Manager dal=new MyMusic.DAL.Manager();
		public Manager()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该管理员
		/// </summary>
		public bool Exists(string ManagerName)
		{
			return dal.Exists(ManagerName);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.Manager model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新管理员名和密码
		/// </summary>
		public void Update(MyMusic.Model.Manager model)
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
		public MyMusic.Model.Manager GetModel(int ID)
		{
			return dal.GetModel(ID);
		}

		#endregion  BasicMethod
	}
}
