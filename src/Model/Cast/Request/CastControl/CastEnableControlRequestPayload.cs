namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// ==== 以下为远程控制相关协议 ====
    /// 发送远程控制请求
    /// </summary>
    public class CastEnableControlRequestPayload
    {
        /// <summary>
        /// 请求控制模式 0：Hid模式 1：AO模式(暂时不支持)
        /// </summary>
        public OECastControlMode controlMode { get; set; }
    }
}
