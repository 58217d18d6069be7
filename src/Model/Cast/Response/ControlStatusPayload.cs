using ValvaTo.Model.Cast.Request.CastControl;

namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 远程控制监控响应
    /// </summary>
    public class ControlStatusPayload : OECastBaseResponsePayload
    {
        /// <summary>
        /// 远程控制状态 0：Hid已启动 1：Hid已连接 2：Hid已断开
        /// </summary>
        public ControlState controlState { get; set; }
    }
}
