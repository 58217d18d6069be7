using ValvaTo.Enums;
using System;

namespace ValvaTo.Model.MDns
{
    /// <summary>
    /// port and devType arrive as strings, not numbers. TTL is a DateTime, a point in time rather
    /// than a duration, so expiry is a comparison against the current time.
    /// </summary>
    public class MulticastInfo
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public string serviceName { get; set; }
        /// <summary>
        /// 支持的传输协议
        /// </summary>
        public string serviceType { get; set; }

        /// <summary>
        /// 主机地址
        /// </summary>
        public string host { get; set; }
        /// <summary>
        /// 设备Id
        /// </summary>
        public string devId { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string devName { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string devType { get; set; }
        /// <summary>
        /// MAC地址
        /// </summary>
        public string devMac { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public string port { get; set; }
        /// <summary>
        /// SDK版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 生存时间
        /// </summary>
        public DateTime TTL { get; set; }
    }
}
