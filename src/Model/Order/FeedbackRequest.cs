namespace ValvaTo.Model.Order
{
    /// <summary>
    /// 我的反馈(与问题意见_API保持一致，需要同步用户名字)
    /// </summary>
    public class FeedbackRequest
    {
        /// <summary>
        /// 意见类型 1投屏 2配对 3优化 4界面问题 5BUG 6机器人 7奇点视频 8网站、商务合作
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 反馈内容不可以为空白字符串
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// UI固定传值 可为空
        /// </summary>
        public string evritraAppId { get; set; }
        

        /// <summary>
        /// UI固定传值 
        /// </summary>
        public string evritraUserId { get; set; }
        
        /// <summary>
        /// 用户token
        /// </summary>
        public string evritraUserToken { get; set; }
        
        /// <summary>
        /// 固定值
        /// </summary>
        public string evritraUserName { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public string errCode { get; set; }
    }


    /// <summary>
    /// Mirrors FeedbackRequest without errCode. Both share the type codes 1 to 8 listed on type, so
    /// a new category must be added to both. Property names are the JSON keys, so keep the two
    /// classes in step.
    /// </summary>
    public class FeedbackRequestData
    {
        /// <summary>
        /// 意见类型 1投屏 2配对 3优化 4界面问题 5BUG 6机器人 7奇点视频 8网站、商务合作
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 反馈内容
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// UI固定传值 可为空
        /// </summary>
        public string evritraAppId { get; set; }


        /// <summary>
        /// UI固定传值 
        /// </summary>
        public string evritraUserId { get; set; }

        /// <summary>
        /// 用户token
        /// </summary>
        public string evritraUserToken { get; set; }

        /// <summary>
        /// 固定值
        /// </summary>
        public string evritraUserName { get; set; }
    }
}
