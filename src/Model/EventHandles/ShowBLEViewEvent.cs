/*
 * Event payload whose ShowBLE flag tells whether to show the BLE view.
 */
namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 显示BLE事件
    /// </summary>
    public class ShowBLEViewEvent
    {
        public bool ShowBLE { get; set; }
    }

}
