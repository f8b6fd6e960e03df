using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 歌手分类
    /// </summary>
    public class SingerType
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 分类ID
        /// </summary>
        public int? SingerTypeID { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string SingerTypeName { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int SortNum { get; set; }
    }
}
