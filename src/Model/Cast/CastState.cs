using ValvaTo.Enums;

namespace ValvaTo.Model.Cast
{
    /// <summary>
    /// 获取当前连接端投屏状态
    /// </summary>
    public class CastState
    {
        /// <summary>
        /// 当前是否在投屏
        /// </summary>
        public bool IsCast { get; set; }

        /// <summary>
        /// 当前投屏类型
        /// </summary>
        public CastDesktopFlowType CastDesktopFlowType{ get; set; }

        /// <summary>
        /// 视频宽
        /// </summary>
        public int VideoWidth { get; set; } = 0;

        /// <summary>
        /// 视频高度
        /// </summary>
        public int VideoHeight { get; set; } = 0;
    }
}
