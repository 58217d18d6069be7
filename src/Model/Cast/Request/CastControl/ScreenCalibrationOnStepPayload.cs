namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// 执行屏幕校准请求
    /// </summary>
    public class ScreenCalibrationOnStepPayload
    {
        /// <summary>
        /// 步骤数据
        /// </summary>
        public StepData stepData { get; set; }
    }
}
