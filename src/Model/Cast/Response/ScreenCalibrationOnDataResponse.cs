namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// 提交屏幕校准数据响应
    /// </summary>
    public class ScreenCalibrationOnDataResponse : OECastBaseResponsePayload
    {
    }
}
