using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 评论
    /// </summary>
    public class Comment
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 评论ID
        /// </summary>
        public int? CommentID { get; set; }
        /// <summary>
        /// 评论内容
        /// </summary>
        public string CommentContent { get; set; }
        /// <summary>
        /// 评论对象ID
        /// </summary>
        public int? ObjID { get; set; }
        /// <summary>
        /// 评论类型(1歌手 2专辑 3歌曲)
        /// </summary>
        public int? ObjType { get; set; }
        /// <summary>
        /// 评论者IP
        /// </summary>
        public string IPAdress { get; set; }
        /// <summary>
        /// 评论日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
