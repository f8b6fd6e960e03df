using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 推荐
    /// </summary>
    public class CommendObj
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 推荐对象ID
        /// </summary>
        public int? ObjID { get; set; }
        /// <summary>
        /// 推荐对象类型(2专辑)
        /// </summary>
        public int? ObjType { get; set; }
        /// <summary>
        /// 语种
        /// </summary>
        public int? Language { get; set; }
        /// <summary>
        /// 推荐日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
