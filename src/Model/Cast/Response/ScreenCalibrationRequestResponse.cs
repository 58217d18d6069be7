namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 请求屏幕校准数据响应
    /// </summary>
    public class ScreenCalibrationRequestResponse : OECastBaseResponsePayload
    {
    }
}
