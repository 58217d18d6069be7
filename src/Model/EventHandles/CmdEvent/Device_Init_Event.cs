using ValvaTo.Enums;

namespace ValvaTo.Model.EventHandles.CmdEvent
{
    /// <summary>
    /// jsonData stays unparsed JSON text here; DeviceType says which kind of device sent it.
    /// </summary>
    public class Device_Init_Event
    {
        /// <summary>
        /// 与方机握手结果
        /// </summary>
        public string jsonData { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// 测试共享时需要提示对方投屏
        /// </summary>
        public bool ShowLoading { get; set; }
    }
}
