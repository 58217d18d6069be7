using ValvaTo.Model.Cast.Request.CastControl;
using ValvaTo.Model.Cast.Request;
using ValvaTo.Model.TransData;

namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 发送端允许远控结果
    /// </summary>
    public class AllowControlResultPlayload : OECastBaseResponsePayload
    {
        /// <summary>
        /// 接收端允许控制的模式 0：Hid模式 1：AO模式
        /// </summary>
        public OECastControlMode controlMode { get; set; }

        /// <summary>
        /// 允许结果 0： 允许 1：拒绝
        /// </summary>
        public ControlResult controlResult { get; set; }
    }
}
