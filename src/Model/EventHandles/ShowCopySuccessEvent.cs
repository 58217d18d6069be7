/*
 * Carries no data; the event type alone is the signal.
 */
namespace ValvaTo.Model.EventHandles
{
    public class ShowCopySuccessEvent
    {

    }
}
