/*
 * Member-less event type; publishing an instance is the whole message.
 */
namespace ValvaTo.Model.EventHandles.CastDesktopEvent
{
    public class StopCaptureDesktopByPhoneEvent
    {
    }
}
