/*
 * No fields; this event type is a pure signal.
 */
namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    public class ButtonAudioWarnClickEvent
    {
    }
}
