/*
 * Signature for handlers told of a UPnP device, with the raising helper passed first.
 */
namespace ValvaTo.Helper
{
    public delegate void DeviceHandler(UPNPDeviceHelper sender, OpenSource.UPnP.UPnPDevice Device);
}
