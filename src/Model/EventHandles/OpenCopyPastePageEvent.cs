/*
 * Event payload carrying the WPF UserControl to show as the clipboard page.
 */
using System.Windows.Controls;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 打开共享剪贴板页面通知
    /// </summary>
    public class OpenCopyPastePageEvent
    {
        public UserControl page { get; set; }
    }
}
