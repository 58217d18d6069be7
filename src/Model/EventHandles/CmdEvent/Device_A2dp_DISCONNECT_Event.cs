/*
 * Carries A2DP connected and connecting flags alongside a disconnect notice.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_A2dp_DISCONNECT_Event
    {
        public bool VisibilityA2dpIsConnected { get; set; }
        public bool VisibilityA2dpIsConnecting { get; set; }
    }
}
