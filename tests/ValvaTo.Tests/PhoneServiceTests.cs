/*
 * Tests three phone-side services. TrafficDataMonitorService must count only what arrives on its
 * UDP port between StartMonitor and StopMonitor. DLNAService must read an address, a port and a
 * key back out of a device description. NetworkInterfaceService must turn an IP address and a MAC
 * string into a number and bytes.
 */
using System.Net;
using System.Net.Sockets;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    public class PhoneServiceTests
    {
        [Fact]
        public async Task TheThroughputTestCountsWhatArrivesBetweenStartAndStop()
        {
            // The receive loop logs through AppService before its first read; made here first, so
            // a cold start can't hold the packet below until the window has begun.
            _ = AppService.Instance;
            var monitor = new TrafficDataMonitorService();
            using var phone = new UdpClient();
            // A packet sent before StartMonitor, given a second to arrive, must not be counted, so
            // the first window sees 0.
            phone.Send(new byte[500], 500, new IPEndPoint(IPAddress.Loopback, monitor.Port));
            await Task.Delay(1000);

            monitor.StartMonitor(null);
            var idle = await monitor.StopMonitor();
            Assert.Equal(0, idle.TotalPacket);

            monitor.StartMonitor(null);
            for (int i = 0; i < 10; i++)
            {
                phone.Send(new byte[1000], 1000, new IPEndPoint(IPAddress.Loopback, monitor.Port));
            }
            await Task.Delay(1000);
            var result = await monitor.StopMonitor();

            // Ten packets of 1000 bytes give 10_000, so TotalPacket counts bytes, not packets.
            Assert.Equal(10_000, result.TotalPacket);
            Assert.True(result.EndTime >= result.StartTime);
        }

        [Fact]
        public void ADlnaDescriptionIsReadBackAndAMalformedOneRefused()
        {
            var dlna = new DLNAService();
            // The description is "a6cce600-", then the encoded IP, "-", the encoded port, "-" and
            // the key, with the IP and port encoded by ServiceSystem.
            string description = $"a6cce600-{ServiceSystem.GetIPString("192.168.1.100")}-{ServiceSystem.GetPortString("8080")}-AABBCCDDEEFF";

            Assert.Equal("192.168.1.100", dlna.GetIPAddress(description));
            Assert.Equal(8080, dlna.GetPortWithString(description));
            Assert.Equal("AABBCCDDEEFF", dlna.GetKeyIndexString(description));
            // A description with too few parts, or with XYZW as its port part, must throw.
            Assert.ThrowsAny<Exception>(() => dlna.GetIPAddress("a6cce600-C0A8"));
            Assert.ThrowsAny<Exception>(() => dlna.GetPortWithString("a6cce600-C0A8-0164-XYZW"));
        }

        [Fact]
        public void AddressesAndMacsConvertToTheirBytes()
        {
            Assert.Equal(unchecked((int)0xC0A80164), NetworkInterfaceService.IPAddressToInt("192.168.1.100"));
            Assert.Equal(0, NetworkInterfaceService.IPAddressToInt(""));
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0x2C, 0x3D, 0x4E, 0x5F }, NetworkInterfaceService.MacAddressStringToByte("0A:1B:2C:3D:4E:5F"));
        }
    }
}
