// Stand-in for the OpenSource.UPnP library, which is not served here: a UPnP device as the app
// sees it, and a small control point that finds and announces devices with SSDP over UDP
// multicast (239.255.255.250:1900). A device's unique name travels in the USN header and its
// friendly name in X-FRIENDLY-NAME.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace OpenSource.UPnP
{
    public class UPnPDevice
    {
        public string FriendlyName { get; set; }

        /// <summary>
        /// The device's unique name (UDN), without the "uuid:" prefix.
        /// </summary>
        public string UniqueDeviceName { get; set; }
    }

    /// <summary>
    /// Finds the devices on the network (M-SEARCH and their NOTIFY), answers searches for the
    /// devices added here, and reports devices that say goodbye or stop announcing themselves.
    /// </summary>
    public class UPnPControlPoint : IDisposable
    {
        public const int MaxAge = 1800;
        private static readonly IPEndPoint Multicast = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 1900);
        private const string DeviceType = "urn:schemas-upnp-org:device:MediaRenderer:1";

        private readonly UdpClient udp;
        private readonly List<UPnPDevice> localDevices = new List<UPnPDevice>();
        private readonly Dictionary<string, (UPnPDevice device, DateTime expires)> found = new Dictionary<string, (UPnPDevice, DateTime)>();
        private readonly Timer timer;

        public event Action<UPnPDevice> OnDeviceFound;
        public event Action<UPnPDevice> OnDeviceRemoved;
        public event Action<UPnPDevice> OnDeviceExpired;

        public UPnPControlPoint()
        {
            udp = new UdpClient();
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(IPAddress.Any, Multicast.Port));
            udp.JoinMulticastGroup(Multicast.Address);
            _ = Task.Run(Receive);
            timer = new Timer(_ => Tick(), null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
        }

        public void Search()
        {
            Send($"M-SEARCH * HTTP/1.1\r\nHOST: {Multicast}\r\nMAN: \"ssdp:discover\"\r\nMX: 2\r\nST: {DeviceType}\r\n\r\n", Multicast);
        }

        public void AddDevice(UPnPDevice device)
        {
            lock (localDevices)
            {
                localDevices.Add(device);
            }
            Send(Message("NOTIFY * HTTP/1.1", device, $"NT: {DeviceType}\r\nNTS: ssdp:alive"), Multicast);
        }

        private static string Message(string startLine, UPnPDevice device, string kind)
        {
            // Alive notices and search answers in UPnP's SSDP carry a LOCATION header naming the
            // device's description, from which its friendly name is read; these messages carry no
            // LOCATION, so a peer can learn the name only from X-FRIENDLY-NAME and reads no
            // description.
            return $"{startLine}\r\nHOST: {Multicast}\r\nCACHE-CONTROL: max-age={MaxAge}\r\n{kind}\r\nUSN: uuid:{device.UniqueDeviceName}::{DeviceType}\r\nX-FRIENDLY-NAME: {Uri.EscapeDataString(device.FriendlyName ?? "")}\r\n\r\n";
        }

        private void Send(string message, IPEndPoint to)
        {
            var bytes = Encoding.UTF8.GetBytes(message);
            udp.Send(bytes, bytes.Length, to);
        }

        private async Task Receive()
        {
            while (true)
            {
                UdpReceiveResult result;
                try
                {
                    result = await udp.ReceiveAsync();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    continue;
                }
                var lines = Encoding.UTF8.GetString(result.Buffer).Split("\r\n");
                var headers = lines.Skip(1).Select(l => l.Split(':', 2)).Where(p => p.Length == 2)
                    .GroupBy(p => p[0].Trim().ToUpperInvariant()).ToDictionary(g => g.Key, g => g.First()[1].Trim());
                // Each local device answers every M-SEARCH, whatever its ST asks for, whereas a
                // UPnP device answers only a search for ssdp:all, upnp:rootdevice, its own uuid or
                // a type it has.
                if (lines[0].StartsWith("M-SEARCH"))
                {
                    lock (localDevices)
                    {
                        foreach (var device in localDevices)
                        {
                            Send(Message("HTTP/1.1 200 OK", device, $"ST: {DeviceType}\r\nEXT:"), result.RemoteEndPoint);
                        }
                    }
                }
                else if (headers.TryGetValue("USN", out var usn) && usn.StartsWith("uuid:"))
                {
                    Found(usn, headers);
                }
            }
        }

        private void Found(string usn, Dictionary<string, string> headers)
        {
            string udn = usn.Substring(5).Split("::")[0];
            lock (localDevices)
            {
                if (localDevices.Any(d => d.UniqueDeviceName == udn))
                {
                    return;
                }
            }
            headers.TryGetValue("X-FRIENDLY-NAME", out var name);
            var device = new UPnPDevice { UniqueDeviceName = udn, FriendlyName = Uri.UnescapeDataString(name ?? "") };
            bool isNew;
            lock (found)
            {
                if (headers.TryGetValue("NTS", out var nts) && nts == "ssdp:byebye")
                {
                    if (found.Remove(udn, out var gone))
                    {
                        OnDeviceRemoved?.Invoke(gone.device);
                    }
                    return;
                }
                isNew = !found.ContainsKey(udn);
                found[udn] = (device, DateTime.Now.AddSeconds(MaxAgeOf(headers)));
            }
            if (isNew)
            {
                OnDeviceFound?.Invoke(device);
            }
        }

        private static int MaxAgeOf(Dictionary<string, string> headers)
        {
            return headers.TryGetValue("CACHE-CONTROL", out var cache) && int.TryParse(cache.Split('=').Last(), out var age) ? age : MaxAge;
        }

        /// <summary>
        /// Forgets the devices whose announcement ran out, and announces the local ones again.
        /// </summary>
        private void Tick()
        {
            List<UPnPDevice> expired;
            lock (found)
            {
                expired = found.Where(f => f.Value.expires < DateTime.Now).Select(f => f.Value.device).ToList();
                foreach (var device in expired)
                {
                    found.Remove(device.UniqueDeviceName);
                }
            }
            expired.ForEach(d => OnDeviceExpired?.Invoke(d));
            lock (localDevices)
            {
                foreach (var device in localDevices)
                {
                    Send(Message("NOTIFY * HTTP/1.1", device, $"NT: {DeviceType}\r\nNTS: ssdp:alive"), Multicast);
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
            udp.Dispose();
        }
    }
}
