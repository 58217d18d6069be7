namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 音频检测的事件
    /// </summary>
    public class AudioCheckEvent
    {
        /// <summary>
        /// 是电脑检测，否则是手机检测
        /// </summary>
        public bool IsPCCheck { get; set; }
    }
}
