using System;
namespace MyMusic.Model
{
    /// <summary>
    /// 管理员
    /// </summary>
    public class Manager
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 管理员
        /// </summary>
        public string ManagerName { get; set; }
        /// <summary>
        /// 密码(MD5)
        /// </summary>
        public string PassWord { get; set; }
        /// <summary>
        /// 最后登陆
        /// </summary>
        public DateTime LastLogin { get; set; }
        /// <summary>
        /// 最后登陆IP
        /// </summary>
        public string LastIP { get; set; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
