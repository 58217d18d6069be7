/*
 * Empty class; its type alone signals that the event happened.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Device_Disconnect_Ok_Event
    {
    }
}
