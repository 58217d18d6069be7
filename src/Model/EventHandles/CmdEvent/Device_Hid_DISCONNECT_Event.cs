/*
 * Carries HID connected and connecting flags for a disconnect notice.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_Hid_DISCONNECT_Event
    {
        public bool VisibilityHidIsConnected { get; set; }
        public bool VisibilityHidIsConnecting { get; set; }
    }
}
