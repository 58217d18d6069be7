namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 停止投屏连接事件
    /// </summary>
    public class StopCastFromTVEvent
    {
    }
}
