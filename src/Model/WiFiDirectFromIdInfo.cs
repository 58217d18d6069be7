/*
 * Remote and local IP addresses of a Wi-Fi Direct link, as strings.
 */
namespace ValvaTo.Model
{
    public class WiFiDirectFromIdInfo
    {
        public string RemoteIPAddress { get; set; }

        public string LocalIPAddress { get; set; }
    }
}
