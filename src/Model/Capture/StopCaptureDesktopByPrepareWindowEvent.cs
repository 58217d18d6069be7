/*
 * Holds no fields; the event's type alone carries its meaning.
 */
namespace ValvaTo.Model.Capture
{
    public class StopCaptureDesktopByPrepareWindowEvent
    {
    }
}
