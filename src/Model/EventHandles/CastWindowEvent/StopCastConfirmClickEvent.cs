/*
 * Carries the single ButtonResult produced by a stop-confirmation click.
 */
namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    public class StopCastConfirmClickEvent
    {
        public ButtonResult Result { get; set; }
    }
}
