using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 榜单歌曲
    /// </summary>
    public class MusicForBang
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 榜单歌曲ID
        /// </summary>
        public int? MfbID { get; set; }
        /// <summary>
        /// 歌曲ID
        /// </summary>
        public int? MusicID { get; set; }
        /// <summary>
        /// 榜单ID
        /// </summary>
        public int? BangListID { get; set; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
