using OpenSource.UPnP;

namespace ValvaTo.Helper
{
    /// <summary>
    /// The DLNA control point: tells of devices that appear, leave or expire on the network, and
    /// announces this PC's own device.
    /// </summary>
    public class UPNPDeviceHelper
    {
        private readonly UPnPControlPoint controlPoint = new UPnPControlPoint();

        public event DeviceHandler OnAddedDevice;
        public event DeviceHandler OnRemovedDevice;
        public event DeviceHandler OnDeviceExpired;

        public UPNPDeviceHelper()
        {
            controlPoint.OnDeviceFound += device => OnAddedDevice?.Invoke(this, device);
            controlPoint.OnDeviceRemoved += device => OnRemovedDevice?.Invoke(this, device);
            controlPoint.OnDeviceExpired += device => OnDeviceExpired?.Invoke(this, device);
            controlPoint.Search();
        }

        public void Rescan()
        {
            controlPoint.Search();
        }

        /// <summary>
        /// Announces a device of this PC whose unique name is the description.
        /// </summary>
        public void AddUPnPDevice(string description, string name)
        {
            controlPoint.AddDevice(new UPnPDevice { UniqueDeviceName = description, FriendlyName = name });
        }
    }
}
