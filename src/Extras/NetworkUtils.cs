using System.Net.NetworkInformation;

namespace ValvaTo.Extras
{
    public static class NetworkUtils
    {
        /// <summary>
        /// Whether a network other than loopback is up.
        /// </summary>
        public static bool IsConnectedInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
