using ValvaTo.Enums;

namespace ValvaTo.Model.Capture
{
    /// <summary>
    /// 来自悬浮窗
    /// </summary>
    public class StopCaptureDesktopFromFloatToolEvent
    {
        /// <summary>
        /// 描述一些
        /// </summary>
        public CastDesktopFlowType CastDesktopFlowType { get; set; }
    }
}
