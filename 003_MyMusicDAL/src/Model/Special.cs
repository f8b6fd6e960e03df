using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 专辑
    /// </summary>
    public class Special
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 专辑ID
        /// </summary>
        public int? SpecialID { get; set; }
        /// <summary>
        /// 专辑名称
        /// </summary>
        public string SpecialName { get; set; }
        /// <summary>
        /// 封面
        /// </summary>
        public string SpecialPhoto { get; set; }
        /// <summary>
        /// 曲风
        /// </summary>
        public string SpecialStyle { get; set; }
        /// <summary>
        /// 歌手ID
        /// </summary>
        public int? SingerID { get; set; }
        /// <summary>
        /// 发行日期
        /// </summary>
        public DateTime IssuingDate { get; set; }
        /// <summary>
        /// 发行公司
        /// </summary>
        public string Issue { get; set; }
        /// <summary>
        /// 浏览次数
        /// </summary>
        public int ShowNum { get; set; }
        /// <summary>
        /// 简介
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 语种
        /// </summary>
        public int? Language { get; set; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 所属歌手
        /// </summary>
        public Singer Singer { get; set; }
    }
}
