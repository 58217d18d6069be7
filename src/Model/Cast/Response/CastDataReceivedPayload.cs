namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 屏幕数据已接收
    /// </summary>
    public class CastDataReceivedPayload: OECastBaseResponsePayload
    {
    }
}
