namespace ValvaTo.Model
{
    /// <summary>
    /// Property names double as the wire keys, so keep their casing. type takes 0 for a system log
    /// and 1 for a run log.
    /// </summary>
    public class UploadLogRequest
    {
        /// <summary>
        /// 设备Id
        /// </summary>
        public string deviceId { get; set; }

        /// <summary>
        /// 系统 windows 或者 macos
        /// </summary>
        public string customOS { get; set; }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        public string customOSVersion { get; set; }

        /// <summary>
        /// 日志类型 0系统日志 1运行日志
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 上传的文件
        /// </summary>
        public string file { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// 设备制造商
        /// </summary>
        public string deviceManufactor { get; set; }
        /// <summary>
        /// 设备模式
        /// </summary>
        public string deviceModel { get; set; }
    }

}
