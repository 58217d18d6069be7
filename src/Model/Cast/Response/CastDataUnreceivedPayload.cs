namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 屏幕数据未接收
    /// </summary>
    public class CastDataUnreceivedPayload : OECastBaseResponsePayload
    {
    }
}
