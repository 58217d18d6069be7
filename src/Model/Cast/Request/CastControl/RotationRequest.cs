namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// 发送端朝向控制请求
    /// </summary>
    public class RotationRequest
    {
        /// <summary>
        /// 角度 0：竖屏 90：右转横屏 180：反向竖屏 270：左转横屏
        /// </summary>
        public int angle { get; set; }

        /// <summary>
        /// 是否锁定竖屏 0：不锁定 1：锁定
        /// </summary>
        public int lockPortrait { get; set; }
    }
}
