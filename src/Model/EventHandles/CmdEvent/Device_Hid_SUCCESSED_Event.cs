/*
 * Carries the same HID flags as the disconnect event, for success.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_Hid_SUCCESSED_Event
    {
        public bool VisibilityHidIsConnected { get; set; }
        public bool VisibilityHidIsConnecting { get; set; }
    }
}
