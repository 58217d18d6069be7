using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using ValvaTo.Model.Cast;
using System.Security.AccessControl;

namespace ValvaTo.Model.TransData
{
    /// <summary>
    /// 投屏状态描述
    /// </summary>
    public class CastStatusControlPayload
    {
        /// <summary>
        /// 参数类型
        /// </summary>
        public string parameterType { get; set; }

        /// <summary>
        /// 播放状态
        /// </summary>
        public PlayState playState { get; set; }
    }

    /// <summary>
    /// Rotation payload. angle takes only the four listed degree values: 0, 90, 180 or 270.
    /// lockPortrait is an int flag, 0 or 1, not a bool, so it serializes as a number.
    /// </summary>
    public class CastStatusOecastRotationRequestPayload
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

    /// <summary>
    /// 设备休眠相关消息
    /// </summary>
    public class CastStatusOecastScreenStateRequestPayload
    {
        /// <summary>
        /// 设备屏幕状态 0：设备解锁 1：设备锁屏 2：设备睡眠 255：系统关机
        /// </summary>
        public ScreenState state { get; set; }
    }

    /// <summary>
    /// 远程控制监控
    /// </summary>
    public class CastControlStatusRequestPayload
    {
        /// <summary>
        /// 远程控制状态 0：Hid已启动 1：Hid已连接 2：Hid已断开
        /// </summary>
        public int controlState { get; set; }
    }
}
