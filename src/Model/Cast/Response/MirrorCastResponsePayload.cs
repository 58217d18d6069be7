using ValvaTo.Model.Cast.Request;

namespace ValvaTo.Model.Cast.Response
{
    /// <summary>
    /// Mirror cast response carrying the cast mode and the device screen size, using the same
    /// fields as the request.
    /// </summary>
    public class MirrorCastResponsePayload : BusinessResponseBasePayload
    {
        /// <summary>
        /// 投屏模式 0：整机投屏 1：扩展屏幕 2：选定区域投屏
        /// </summary>
        public MirrorCastType type { get; set; }

        /// <summary>
        /// 设备屏幕宽
        /// </summary>
        public int screenWidth { get; set; }

        /// <summary>
        /// 设备屏幕高
        /// </summary>
        public int screenHeight { get; set; }
    }
}
