/*
 * Carries raw bytes received over Bluetooth in a public data field.
 */
namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 接收通过蓝牙发送过来的数据
    /// </summary>
    public class RecvBleEventArgs
    {
        public byte[] data;
    }
}
