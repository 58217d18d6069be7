/*
 * Wraps a typed request body with the identity of the sending client: company, operating system,
 * app name and version, device details and logged-in user. Its fields match
 * GetProjectionInfoRequest's except that customOS and customOSVersion are absent, userId and
 * deviceName are added, and data takes any type rather than CodeData.
 */
namespace ValvaTo.Model
{
    public class SendDto<T>
    {
        /// <summary>
        /// 客户ID，由OMNI平台提供
        /// </summary>
        public string companyId { get; set; }

        //
        // 摘要:
        //     操作系统类型，例如"Android"、"IOS"、"WINDOWS"
        public string osType { get; set; }

        //
        // 摘要:
        //     操作系统版本，例如"8.1.1"
        public string osVersion { get; set; }

        //
        // 摘要:
        //     观看端的App端名称，值为***_TORTADOR_ANDROID。***替代客户的应用英文名称，例如“OE_TORTADOR_ANDROID”
        public string appId { get; set; }

        //
        // 摘要:
        //     观看端的app端versionCode, ,客户端定义的数字，appId修改，version需要变更
        public int appVersionCode { get; set; }

        //
        // 摘要:
        //     观看端的app端显示的versionName，客户端定义的字符串，展示版本使用，可以自己定义随意内容，例如:***_TORTADOR_ANDROID_***” OE_TORTADOR_ANDROID_1.0.1_beta”(例如最新版本为：app端version：1.0.0，客户端的appId和version是5月31日添加)
        public string appVersionName { get; set; }

        //
        // 摘要:
        //     设备型号（允许为空；以***_***_DEV开头）
        public string deviceModel { get; set; }

        //
        // 摘要:
        //     设备制造商（如果支持传入，请传入真实数据）
        public string deviceManufactor { get; set; }

        //
        // 摘要:
        //     设备ID，该值不为空；为了保持一致性，推荐和云桥里面的devInfo：devId使用相同的
        public string deviceId { get; set; }

        //
        // 摘要:
        //     登录成功返回的userId
        public string userId { get; set; }

        ///<summary>
        ///     用户唯一标识，可填入IMEI，设备唯一序列号或mac，或者其他
        ///</summary>
        public string deviceName { get; set; }
        /// <summary>
        /// T is unconstrained, so the body may be a value type or a null reference.
        /// </summary>
        public T data { get; set; }
    }
}
