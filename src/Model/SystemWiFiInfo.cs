/*
 * Wi-Fi SSID and password with a hotspot-started flag.
 */
namespace ValvaTo.Model
{
    public class SystemWiFiInfo
    {
        public string SSID { get;set; }
        public string Password { get; set; }

        public bool HotsptStarted { get; set; }

    }
}
