using ValvaTo.Enums;

namespace ValvaTo.Model.Capture
{
    /// <summary>
    /// 来自发送端的一些消息
    /// </summary>
    public class CastBaseResponse
    {
        /// <summary>
        /// 0：投屏结束 1：连接老化 2：Airplay投屏 3：SDK投屏 8：发送端修改投屏模式
        /// </summary>
        public int cmd { get; set; }

        /// <summary>
        /// 投屏状态 0：发送端开启投屏 1：发送端结束投屏
        /// </summary>
        public int state { get; set; }
    }
}
