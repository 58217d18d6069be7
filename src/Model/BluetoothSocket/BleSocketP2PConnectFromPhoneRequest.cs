
namespace ValvaTo.Model.BluetoothSocket
{
    /// <summary>
    /// 连接来自Fan方的WifiP2P投送数据请求
    /// </summary>
    public class BleSocketP2PConnectFromPhoneRequest : BLESocketBaseModel
    {
        /// <summary>
        /// 请求连接的设备Id
        /// </summary>
        public string dev_id { get; set; }

        /// <summary>
        /// P2P Wifi名称
        /// </summary>
        public string p2p_name { get; set; }

        /// <summary>
        /// P2P MAC地址
        /// </summary>
        public string p2p_mac { get; set; }

        /// <summary>
        /// 连接方式，标准或加密
        /// </summary>
        public BLESocketConnectType connect_type { get; set; }
    }
}
