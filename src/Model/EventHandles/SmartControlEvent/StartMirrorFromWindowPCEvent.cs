namespace ValvaTo.Model.EventHandles.SmartControlEvent
{
    /// <summary>
    /// 开始镜像事件
    /// </summary>
    public class StartMirrorFromWindowPCEvent
    {
    }
}
