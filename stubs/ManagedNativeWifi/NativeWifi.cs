// Stand-in for the ManagedNativeWifi library, a part of Windows (the native Wi-Fi API) that is
// not here: it answers as a PC without Wi-Fi would, with no interfaces, networks or radio, and
// refuses to connect.
namespace ManagedNativeWifi
{
    public enum BssType
    {
        Infrastructure = 1,
    }

    /// <summary>
    /// The name of a network.
    /// </summary>
    public class NetworkIdentifier
    {
    }

    public class InterfaceInfo
    {
        public Guid Id { get; set; }
    }

    public class InterfaceConnectionInfo : InterfaceInfo
    {
        public string ProfileName { get; set; }
    }

    public class RadioSet
    {
        public bool? On { get; set; }
    }

    public class InterfaceRadio
    {
        public IReadOnlyCollection<RadioSet> RadioSets { get; set; } = Array.Empty<RadioSet>();
    }

    public class AvailableNetworkPack
    {
        public NetworkIdentifier Ssid { get; set; }

        public BssType BssType { get; set; }
    }

    public static class NativeWifi
    {
        public static IEnumerable<InterfaceInfo> EnumerateInterfaces()
        {
            return Enumerable.Empty<InterfaceInfo>();
        }

        public static IEnumerable<InterfaceConnectionInfo> EnumerateInterfaceConnections()
        {
            return Enumerable.Empty<InterfaceConnectionInfo>();
        }

        public static IEnumerable<NetworkIdentifier> EnumerateConnectedNetworkSsids()
        {
            return Enumerable.Empty<NetworkIdentifier>();
        }

        public static IEnumerable<AvailableNetworkPack> EnumerateAvailableNetworks()
        {
            return Enumerable.Empty<AvailableNetworkPack>();
        }

        /// <summary>
        /// Null: no interface has a radio.
        /// </summary>
        public static InterfaceRadio GetInterfaceRadio(Guid interfaceId)
        {
            return null;
        }

        public static bool TurnOnInterfaceRadio(Guid interfaceId)
        {
            return false;
        }

        public static bool TurnOffInterfaceRadio(Guid interfaceId)
        {
            return false;
        }

        public static bool ConnectNetwork(Guid interfaceId, string profileName, BssType bssType, string bssid = null)
        {
            return false;
        }
    }
}
