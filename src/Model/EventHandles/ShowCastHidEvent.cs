/*
 * Show or hide event for cast devices; WaitTime defaults to 0 unless set.
 */
namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 显示已各分投射设备事件
    /// </summary>
    public class ShowCastHidEvent
    {
        public bool Show { get; set; }

        public int WaitTime { get; set; } = 0;

    }
}
