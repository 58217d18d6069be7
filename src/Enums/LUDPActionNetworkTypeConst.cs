/*
 * String constants for two network-type values, WLAN and SAME_WLAN.
 */
namespace ValvaTo.Enums
{
    public class LUDPActionNetworkTypeConst
    {
        public const string WLAN = "WLAN";
        public const string SAME_WLAN = "SAME_WLAN";
    }
}
