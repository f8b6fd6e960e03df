using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 音乐服务器
    /// </summary>
    public class Host
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 服务器ID
        /// </summary>
        public int? HostID { get; set; }
        /// <summary>
        /// 主机IP
        /// </summary>
        public string HostIP { get; set; }
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// 启用状态
        /// </summary>
        public bool IsUse { get; set; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
