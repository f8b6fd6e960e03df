using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 歌手
    /// </summary>
    public class Singer
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 歌手ID
        /// </summary>
        public int? SingerID { get; set; }
        /// <summary>
        /// 歌手姓名
        /// </summary>
        public string SingerName { get; set; }
        /// <summary>
        /// 英文名
        /// </summary>
        public string SingerEnName { get; set; }
        /// <summary>
        /// 照片
        /// </summary>
        public string SingerPhoto { get; set; }
        /// <summary>
        /// 首字母
        /// </summary>
        public string DefaultCode { get; set; }
        /// <summary>
        /// 所属分类ID
        /// </summary>
        public int? SingerTypeID { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        public int ShowNum { get; set; }
        /// <summary>
        /// 顶
        /// </summary>
        public int Buck { get; set; }
        /// <summary>
        /// 踩
        /// </summary>
        public int Hold { get; set; }
        /// <summary>
        /// 简介
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 所属分类
        /// </summary>
        public SingerType SingerType { get; set; }
    }
}
