namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 查询蓝牙Rfcomm配对状态响应
    /// </summary>
    public class CheckBtPairStatePayload : OECastBaseResponsePayload
    {
        /// <summary>
        /// 0：已配对 1：未配对
        /// </summary>
        public CheckBtPaireState state {get; set;}
    }
}
