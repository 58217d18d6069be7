namespace ValvaTo.Models
{
    /// <summary>
    /// Request for projection info. Only data.projectionCode comes from the user; the other fields
    /// describe this client.
    /// </summary>
    internal class GetProjectionInfoRequest
    {
        /// <summary>
        /// 客户ID，由OMNI平台提供
        /// </summary>
        public string companyId { get; set; }
        /// <summary>
        /// 操作系统类型，例如"Android"、"IOS"、"WINDOWS"
        /// </summary>
        public string osType { get; set; }
        /// <summary>
        /// 操作系统版本，例如"8.1.1"
        /// </summary>
        public string osVersion { get; set; }
        /// <summary>
        /// 观看端的App端名称，值为***_TORTADOR_ANDROID。***替代客户的应用英文名称，例如“OE_TORTADOR_ANDROID”
        /// </summary>
        public string appId { get; set; }
        /// <summary>
        /// 观看端的app端versionCode, ,客户端定义的数字，appId修改，version需要变更
        /// </summary>
        public int appVersionCode { get; set; }
        /// <summary>
        /// 观看端的app端显示的versionName，客户端定义的字符串，展示版本使用，可以自己定义随意内容，例如:***_TORTADOR_ANDROID_***” OE_TORTADOR_ANDROID_1.0.1_beta”(例如最新版本为：app端version：1.0.0，客户端的appId和version是5月31日添加)
        /// </summary>
        public string appVersionName { get; set; }
        /// <summary>
        /// 设备型号（允许为空；以***_***_DEV开头）
        /// </summary>
        public string deviceModel { get; set; }
        /// <summary>
        /// 设备制造商（如果支持传入，请传入真实数据）
        /// </summary>
        public string deviceManufactor { get; set; }
        /// <summary>
        /// 设备ID，该值不为空；为了保持一致性，推荐和云桥里面的devInfo：devId使用相同的
        /// </summary>
        public string deviceId { get; set; }
        /// <summary>
        /// 自定义的操作系统：AOSP、EUI、ZUI、YOGA、其他值保留。
        /// </summary>
        public string customOS { get; set; }
        /// <summary>
        /// 自定义的操作系统版本号：数字表示或者返回unknown。
        /// </summary>
        public string customOSVersion { get; set; }
        /// <summary>
        /// Wraps the projection code as a nested object.
        /// </summary>
        public CodeData data { get; set; }
    }

    /// <summary>
    /// Carries the projection code entered or scanned by the user.
    /// </summary>
    public class CodeData
    {
        /**大多数情况下，传入"projectionCode"中为差分码*/
        public string projectionCode { get; set; }
    }
}
