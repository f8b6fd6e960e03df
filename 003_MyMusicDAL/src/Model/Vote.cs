using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 投票
    /// </summary>
    public class Vote
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 投票对象ID
        /// </summary>
        public int? ObjID { get; set; }
        /// <summary>
        /// 投票对象类型
        /// </summary>
        public int? ObjType { get; set; }
        /// <summary>
        /// 投票者IP
        /// </summary>
        public string IPAdress { get; set; }
        /// <summary>
        /// 投票选项
        /// </summary>
        public int? Action { get; set; }
        /// <summary>
        /// 投票日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
