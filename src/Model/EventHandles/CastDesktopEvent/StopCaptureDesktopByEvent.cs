namespace ValvaTo.Model.EventHandles.CastDesktopEvent
{
    /// <summary>
    /// 退出投屏流程
    /// </summary>
    public class StopCaptureDesktopByEvent
    {

    }
}
