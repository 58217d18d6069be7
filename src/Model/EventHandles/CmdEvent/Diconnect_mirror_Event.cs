/*
 * Message class without members; the type itself is the signal.
 */
namespace ValvaTo.Model.EventHandles.CmdEvent
{
    public class Diconnect_mirror_Event
    {
    }
}
