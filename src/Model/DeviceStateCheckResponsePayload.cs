using System.Collections.Generic;

namespace ValvaTo.Model
{
    /// <summary>
    /// Reply to a device state check. isSysPermission defaults to Yes when absent.
    /// </summary>
    public class DeviceStateCheckResponsePayload : BusinessResponseBasePayload
    {
        /// <summary>
        /// 1允许使用 0禁止使用 
        /// </summary>
        public BusinessSystemPermisssion isSysPermission { get; set; } = BusinessSystemPermisssion.Yes;
        /// <summary>
        /// 设备的IP 
        /// </summary>
        public string devIp { get; set; }
        /// <summary>
        /// 蓝牙模块的状态：0关闭 1仅允许来自配对设备的连接 2仅允许设备连接 3允许和所有设备连接
        /// </summary>
        public BusinessBleStatus bleStatus { get; set; }
        /// <summary>
        /// 是否支持bindProcessToNetwork
        /// </summary>
        public int isLowEnergySupported { get; set; }
        /// <summary>
        /// 是否支持PeripheralRole
        /// </summary>
        public int isPeripheralRoleSupported { get; set; }
        /// <summary>
        /// HID模块的状态：0关闭 1仅允许来自配对设备的连接 2仅允许设备连接 3允许和所有设备连接
        /// </summary>
        public BusinessHidStatus hidStatus { get; set; }
        /// <summary>
        /// A2DP的状态：0关闭 1仅允许来自配对设备的连接 2仅允许设备连接 3允许和所有设备连接
        /// </summary>
        public BusinessA2dpStatus a2dpStatus { get; set; }
        /// <summary>
        /// 对端支持检查的端口是否健可达
        /// </summary>
        public List<int> bizPorts { get; set; }
        /// <summary>
        /// 流量检测是否可用 0：不可用 1：可用，并且要投屏（流量检测可用） 2：可用，要投屏，输入（流量检测可用）
        /// </summary>
        public TrafficMonitorSupport trafficMonitor { get; set; }
    }
}
