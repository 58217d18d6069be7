using ValvaTo.Model.TransData;

namespace ValvaTo.Model.Cast.Request.CastControl
{
    /// <summary>
    /// 音频播放状态
    /// </summary>
    public class VideoPlayStatusRequest
    {
        /// <summary>
        /// 播放状态 0：播放初始化 1：播放中 2：播放结束 3：错误(遇到错误时应退出投屏或重启投屏)
        /// </summary>
        public PlayState playState { get; set; }
    }
}
