using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 榜单
    /// </summary>
    public class BangList
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 榜单ID
        /// </summary>
        public int? BangListID { get; set; }
        /// <summary>
        /// 榜单名称
        /// </summary>
        public string BangListName { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 是否固定
        /// </summary>
        public bool InTop { get; set; }
    }
}
