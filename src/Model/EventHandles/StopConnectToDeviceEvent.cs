/*
 * Marker event with no data; its type alone is the signal.
 */
namespace ValvaTo.Model.EventHandles
{
    public class StopConnectToDeviceEvent
    {
    }
}
