using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 友情链接
    /// </summary>
    public class SiteLink
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 链接ID
        /// </summary>
        public int? LinkID { get; set; }
        /// <summary>
        /// 网站名称
        /// </summary>
        public string SiteName { get; set; }
        /// <summary>
        /// 网站地址
        /// </summary>
        public string SiteDomian { get; set; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
