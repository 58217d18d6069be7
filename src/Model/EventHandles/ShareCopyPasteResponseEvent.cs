/*
 * Event payload reporting whether a shared clipboard send succeeded.
 */
namespace ValvaTo.Model.EventHandles;

/// <summary>
/// 接收到发送的共享剪贴板响应
/// </summary>
public class ShareCopyPasteResponseEvent
{
    public bool Success { get; set; }
}
