/*
 * Holds one paired device's MAC address and display name.
 */
namespace ValvaTo.Model.Cast
{
    public class BTPairedDevice
    {
        public string deviceMac { get; set; }
        public string deviceName { get; set; }
    }
}
