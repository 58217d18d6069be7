using System.Collections.Generic;

namespace ValvaTo.Model
{
    /// <summary>
    /// 进行设备状态检查的请求结构
    /// </summary>
    public class DeviceStateCheckRequestPayload
    {
        /// <summary>
        /// 同一局域网可访问的ip地址
        /// </summary>
        public string devIp { get; set; }
        /// <summary>
        /// 指定 支握运行委投屏的端口Port1 Port2 Port3
        /// </summary>
        public List<int> bizPorts { get; set; }
       
    }
}
