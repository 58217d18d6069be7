using Newtonsoft.Json;

namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// 校准状态
    /// </summary>
    public enum ScreenCalibrationState
    {
        /// <summary>
        /// 0：完成
        /// </summary>
        ScreenCalibrationComplete = 0,
        /// <summary>
        /// 1：失败
        /// </summary>
        ScreenCalibrationFail = 1,
    }

    /// <summary>
    /// 提交屏幕校准数据请求
    /// </summary>
    public class ScreenCalibrationOnDataPayload
    {
        /// <summary>
        /// 校准状态 0：完成 1：校准失败
        /// </summary>
        public ScreenCalibrationState state { get; set; }

        /// <summary>
        /// 校准数据（256 Bytes）
        /// </summary>
        public string calibrationData { get; set; }

        /// <summary>
        /// 是否设置锁定屏幕朝向 0：不锁定 1：锁定
        /// </summary>
        public int lockPortrait { get; set; }
    }
}
