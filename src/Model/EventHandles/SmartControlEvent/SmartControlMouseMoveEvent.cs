namespace ValvaTo.Model.EventHandles.SmartControlEvent
{
    /// <summary>
    /// 鼠标移动的事件
    /// </summary>
    public class SmartControlMouseMoveEvent
    {
        /// <summary>
        /// 鼠标移动的数据
        /// </summary>
        public byte[] MoveData { get; set; }
    }
}
