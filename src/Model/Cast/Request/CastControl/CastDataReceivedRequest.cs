namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// 屏幕数据已接收询问接口
    /// </summary>
    public class CastDataReceivedRequest
    {
    }
}
