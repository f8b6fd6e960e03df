using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 歌曲
    /// </summary>
    public class Music
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 歌曲ID
        /// </summary>
        public int? MusicID { get; set; }
        /// <summary>
        /// 歌曲名称
        /// </summary>
        public string MusicName { get; set; }
        /// <summary>
        /// 拼音名称
        /// </summary>
        public string PinYinName { get; set; }
        /// <summary>
        /// 首字母
        /// </summary>
        public string DefaultCode { get; set; }
        /// <summary>
        /// 所在服务器ID
        /// </summary>
        public int? HostID { get; set; }
        /// <summary>
        /// 音乐格式
        /// </summary>
        public string CodeType { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 歌手ID
        /// </summary>
        public int? SingerID { get; set; }
        /// <summary>
        /// 专辑ID
        /// </summary>
        public int? SpecialID { get; set; }
        /// <summary>
        /// 语种
        /// </summary>
        public int? Language { get; set; }
        /// <summary>
        /// 播放次数
        /// </summary>
        public int ShowNum { get; set; }
        /// <summary>
        /// 播放地址
        /// </summary>
        public string PlayUrl { get; set; }
        /// <summary>
        /// LRC歌词
        /// </summary>
        public string LrcContent { get; set; }
        /// <summary>
        /// 文本歌词
        /// </summary>
        public string TextContent { get; set; }
        /// <summary>
        /// 是否本地数据
        /// </summary>
        public bool IsLocal { get; set; }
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
