using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// Host
	/// </summary>
	public class Host
	{
		private readonly MyMusic.DAL.Host dal=new MyMusic.DAL.Host();
		public Host()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.Host model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public void Update(MyMusic.Model.Host model)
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
		public MyMusic.Model.Host GetModel(int ID)
		{
			return dal.GetModel(ID);
		}

		/// <summary>
		/// 根据服务器ID获取一个实体
		/// </summary>
		public MyMusic.Model.Host GetModelByHostID(int HostID)
		{
			return dal.GetModelByHostID(HostID);
		}

		#endregion  BasicMethod
	}
}
