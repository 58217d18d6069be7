namespace ValvaTo.Model.BluetoothSocket
{
    /// <summary>
    /// BLE Request消息
    /// </summary>
    public class BleRequest
    {
        /// <summary>
        /// cmd is numeric here, unlike the string cmd in BLESocketBaseModel.
        /// </summary>
        public int cmd { get; set; }
        public string ip { get; set; }
    }
}
