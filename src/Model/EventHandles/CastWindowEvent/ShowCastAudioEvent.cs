namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    /// <summary>
    /// 是否显示投屏提示音
    /// </summary>
    public class ShowCastAudioEvent
    {
    }
}
