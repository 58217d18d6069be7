/*
 * Socket message that adds a device id to the shared base fields.
 */
namespace ValvaTo.Model.BluetoothSocket
{
    /// <summary>
    /// 拒绝Fan设备的Wifi P2P连接请求
    /// </summary>
    public class BLESocketP2PRefuseRequest : BLESocketBaseModel
    {
        public string dev_id { get; set; }
    }
}
