/*
 * Extends the shared socket fields with a device id and the name and password of a peer-to-peer
 * network.
 */
namespace ValvaTo.Model.BluetoothSocket
{
    /// <summary>
    /// I:A第二次Wifi直连尝试中，若发现电脑没有与手机网段上的某台设备建立直连，会通知I:A - 停止直连
    /// </summary>
    public class BleSocketDHCPErrorResponse : BLESocketBaseModel
    {
        public string dev_id { get; set; }

        public string p2p_ssid { get; set; }

        public string p2p_pwd { get; set; }
    }
}
