using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 获取接收端已配对蓝牙设备响应
    /// </summary>
    public class BtPairedDevicesPayload : OECastBaseResponsePayload
    {
        /// <summary>
        /// 蓝牙设备
        /// </summary>
        public List<BTPairedDevice> deviceList { get; set; }
    }
}
