/*
 * Checks whether an address has already voted on an object, records votes, and counts them.
 * GetVote makes two count queries, one for option 1 and one for option 2, and returns them as a
 * two-element array in that order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Common;
using MyMusic.Model;
namespace MyMusic.BLL
{
	/// <summary>
	/// Vote
	/// </summary>
	public class Vote
	{
		private readonly MyMusic.DAL.Vote dal=new MyMusic.DAL.Vote();
		public Vote()
		{}
		#region  BasicMethod

		/// <summary>
		/// 该IP是否已对该对象投票
		/// </summary>
		public bool Exists(int ObjID, int ObjType, string IPAdress)
		{
			return dal.Exists(ObjID, ObjType, IPAdress);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int  Add(MyMusic.Model.Vote model)
		{
			return dal.Add(model);
		}

		/// <summary>
		/// 得到票数：[0] 为选项1的票数，[1] 为选项2的票数
		/// </summary>
		public int[] GetVote(int ObjID, int ObjType)
		{
			// Example: 3 votes for option 1 and 5 for option 2 give {3, 5}; votes under any other
			// option value are not counted.
			return new int[] { dal.GetCount(ObjID, ObjType, 1), dal.GetCount(ObjID, ObjType, 2) };
		}

		#endregion  BasicMethod
	}
}
