/*
 * Carries the same two A2DP flags as the disconnect event, for success.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_A2dp_SUCCESSED_Event
    {
        public bool VisibilityA2dpIsConnected { get; set; }
        public bool VisibilityA2dpIsConnecting { get; set; }
    }
}
