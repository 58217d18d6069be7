/*
 * Event payload wrapping one SDK message object in its newData property.
 */
using ValvaTo.Model.EventHandles;

namespace ValvaTo.Model.EventHandles
{
    public class Bluetooth_Mac_Event
    {
        public SDKMsgInfo newData { get; set; }
    }
}
