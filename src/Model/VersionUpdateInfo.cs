namespace ValvaTo.Model
{
    /// <summary>
    /// updatesAvailable and isForce are int flags where 1 means yes. UpdateEventHandle compares
    /// both against 1, so any other value reads as no. appSize is in bytes.
    /// </summary>
    public class VersionUpdateInfo
    {
        /// <summary>
        /// 是否需要更新
        /// </summary>
        public int updatesAvailable { get; set; }

        /// <summary>
        /// App名称 案例：OMNIVIew
        /// </summary>
        public string appName { get; set; }

        /// <summary>
        /// App当前版本数字 案例:5
        /// </summary>
        public int appVersionCode { get; set; }

        /// <summary>
        /// App当前版本名称 案例：2.1.1
        /// </summary>
        public string appVersionName { get; set; }

        /// <summary>
        /// AppId
        /// </summary>
        public string appId { get; set; }

        /// <summary>
        /// 是否强制更新 1是 0否
        /// </summary>
        public int isForce { get; set; }

        /// <summary>
        /// 更新内容
        /// </summary>
        public string updateContents { get; set; }

        /// <summary>
        /// 下载更新地址
        /// </summary>
        public string downloadUrl { get; set; }

        /// <summary>
        /// IOS应用市场地址
        /// </summary>
        public string iOSJumpUrl { get; set; }

        /// <summary>
        /// 以字节计算
        /// </summary>
        public long appSize { get; set; }
    }
}
