namespace ValvaTo.Model.Cast.Request
{
    /// <summary>
    /// 连接断开请求
    /// </summary>
    public class DeviceDisconnectRequestPayload
    {
        /// <summary>
        /// 连接断开原因 0：投屏结束 1：连接老化 2：Airplay投屏 3:SDK投屏
        /// </summary>
        public DisconnectReason disconnectReason { get; set; }
    }
}
