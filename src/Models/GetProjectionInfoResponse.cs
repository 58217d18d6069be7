namespace ValvaTo.Models
{
    /// <summary>
    /// Device types here list 3 as tablet and 4 as phone, the reverse of dev_type in the socket
    /// models.
    /// </summary>
    public class GetProjectionInfoResponse
    {
        /// <summary>
        /// 投屏设备类型
        ///0: pc
        ///1: tv
        ///2: projector
        ///3: tablet
        ///4: phone
        /// </summary>
        public int deviceType { get; set; }
        /// <summary>
        /// 投屏设备Port
        /// </summary>
        public string port { get; set; }
        /// <summary>
        /// 投屏设备IP
        /// </summary>
        public string ip { get; set; }
        /// <summary>
        /// 投屏设备MAC地址
        /// </summary>
        public string deviceMac { get; set; }
        /// <summary>
        /// 投屏设备名称
        /// </summary>
        public string deviceName { get; set; }
        /// <summary>
        /// 投屏设备唯一id
        /// </summary>
        public string deviceId { get; set; }
    }
}
