/*
 * Event payload carrying the main window's WPF WindowState value.
 */
using System.Windows;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 窗体状态改变的事件
    /// </summary>
    public class MainWindowStateChanged
    {
        public WindowState WindowState { get; set; }
    }
}
