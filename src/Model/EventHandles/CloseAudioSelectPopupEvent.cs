namespace ValvaTo.Model.EventHandles;

/// <summary>
/// 关闭投屏声音选择弹窗通知
/// </summary>
public class CloseAudioSelectPopupEvent
{
}
