/*
 * Event payload naming the DeviceType of the device to connect to.
 */
using ValvaTo.Enums;

namespace ValvaTo.Model.EventHandles
{
    public class ConnectToDeviceEvent
    {
        public DeviceType DeviceType { get; set; }
    }
}
