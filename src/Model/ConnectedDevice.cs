/*
 * Holds one connected peer: its display name, Wi-Fi Direct device and socket reader-writer;
 * ToString yields the name, and Dispose releases both connections.
 */
using System;
using Windows.Devices.WiFiDirect;

namespace ValvaTo.Model;
public class ConnectedDevice : IDisposable
{
    public ConnectedDevice(string displayName, WiFiDirectDevice wfdDevice, SocketReaderWriter socketRW)
    {
        DisplayName = displayName;
        WfdDevice = wfdDevice;
        SocketRW = socketRW;
    }

    /// <summary>
    /// App<->App的SocketReaderWriter
    /// </summary>
    public SocketReaderWriter SocketRW { get; }
    public WiFiDirectDevice WfdDevice { get; }
    public string DisplayName { get; }

    public override string ToString()
    {
        return DisplayName;
    }

    public void Dispose()
    {
        // Socket first; an exception here skips disposing the device.
        SocketRW.Dispose();
        WfdDevice.Dispose();
    }
}
