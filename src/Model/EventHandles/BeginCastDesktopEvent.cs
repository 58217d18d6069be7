/*
 * Event payload carrying which cast-desktop flow type is starting.
 */
using ValvaTo.Enums;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 开始投屏时的event
    /// </summary>
    public class BeginCastDesktopEvent
    {
        public CastDesktopFlowType FlowType { get; set; }
    }
}
