namespace ValvaTo.Model
{
    /// <summary>
    /// videoSize packs width and height into one value as width/screen_width*65536.
    /// </summary>
    public class SmartControlRequestPayload
    {
        /// <summary>
        /// 智慧投屏请求操作
        /// </summary>
        public BusinessSmartControlType  type { get; set; }

        /// <summary>
        ///  ValvaTo _Size= (width/screen_width *65536)作为参数传给视频（只是一个值，同时包括了width 和height）
        /// </summary>
        public int  videoSize { get; set; }

        /// <summary>
        /// fps能设置64
        /// </summary>
        public int  videoFps { get; set; }
    }

    /// <summary>
    /// Returns the peer's screen size for scaling.
    /// </summary>
    public class SmartControlResponsePayload : BusinessResponseBasePayload
    {
        
        /// <summary>
        /// 智慧投屏请求操作
        /// </summary>
        public BusinessSmartControlType type { get; set; }
        /// <summary>
        /// 返回的(屏幕的宽度)
        /// </summary>
        public int  screenWidth { get; set; }
        /// <summary>
        /// 返回的(屏幕的高度)
        /// </summary>
        public int screenHeight { get; set; }
    }
}
