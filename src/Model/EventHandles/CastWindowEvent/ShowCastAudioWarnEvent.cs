namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    /// <summary>
    /// 显示音频提示对话框事件
    /// </summary>
    public class ShowCastAudioWarnEvent
    {

    }
}
