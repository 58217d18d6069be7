/*
 * Standalone response with an integer cmd and state, plus network name and password fields.
 */
namespace ValvaTo.Model.BluetoothSocket
{
    public class BleResponse
    {
        public int cmd { get; set; }
        public int state { get; set; }
        public string ip { get; set; }
        public string ssid { get; set; }
        public string pwd { get; set; }
    }
}
