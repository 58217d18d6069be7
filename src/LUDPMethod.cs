using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using log4net;
using ValvaTo.Enums;
using ValvaTo.Models;
using Newtonsoft.Json;
using ValvaTo.DllAPI.Capture;
using ValvaTo.Helper;
using ValvaTo.Model.Capture;
using log4net.Core;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using Window = System.Windows.Window;
using ValvaTo.Enums.SDKEnums;
using ValvaTo.Model.Cast.Response;
using System.Windows.Controls;
using ValvaTo.Model.Cast.Request;
using System.Net.NetworkInformation;
using ValvaTo.Model.WebApi.Response;
using Windows.UI.WebUI;
using ValvaTo.Interfaces;
using Newtonsoft.Json.Linq;

namespace ValvaTo
{
    /// <summary>
    /// 响应类型
    /// </summary>
    public enum ResponseType
    {
        /// <summary>
        /// Numeric values are shared with the transfer peer; do not renumber.
        /// </summary>
        confirming = 0, // 等待确认
        reject = 1,     // 拒绝
        suspended = 2,  // 临时挂起        
        cancel = 3,     // 取消
        oversized = 4,  // 超载
    }

    /// <summary>
    /// PayState values map to payment result codes; keep the numbers fixed.
    /// </summary>
    public enum PayState
    {
        Wait = 0,
        InProgress = 1,
        Canceled = 2,
        Finished = 3,
        Error = 4,
        Expire = 5,
    }

    /// <summary>
    /// Field order and types mirror native transfer status data.
    /// </summary>
    public struct SubFileTransferState
    {
        private string taskId;              // 任务标识
        private string fileId;              // 子文件标识
        private FileState stat;             // 子文件传输状态
        private TaskType type;              // 子文件传输类型
        private ErrorCode errorCode;        // 错误码
    }

    /// <summary>
    /// The type field follows TaskType: 0 is the sender, 1 the receiver.
    /// </summary>
    public struct SubFileTransferProgress
    {
        public string taskId;			    // 任务标识
        public string fileId;			    // 子文件标识
        public int progress;				// 子文件传输进度
        public long transferLength;			// 已传输数据量（字节）
        /// <summary>
        /// Holds the TaskType value as a plain int.
        /// </summary>
        public int type;						// 子文件传输类型：0：发送端, 1：接收端
    }

    public struct SubFileTransferError
    {
        private string taskId;				// 任务标识
        private string fileId;				// 子文件标识
        private int errorCode;				// 错误码
        private int type;					// 子文件传输类型：0：发送端, 1：接收端
    }

    /// <summary>
    /// Managed form of LoginOptions_SDK. Fields must stay in the same order as the SDK struct,
    /// because values are copied across one by one.
    /// </summary>
    public struct LoginOptions
    {
        /// <summary>
        /// 主题类型 1：第一套 2：第二套 3：第三套 4：第四套
        /// </summary>
        public int Portal;
        /// <summary>
        /// 默认值："/"
        /// 头像路径，如果使用路径需要转换成ANSI编码
        /// </summary>
        public string CustomPhotoFullPath;
        /// <summary>
        /// 默认值："使用乐变智享APP登录/或者扫码登录"
        /// 提示文本
        /// </summary>
        public string LoginTxt;
        /// <summary>
        /// 域链接
        /// </summary>
        public string RealmImg;
        /// <summary>
        /// 默认值："#50CF5B",若传空字符串，则使用默认颜色值。
        /// 界面主题色
        /// </summary>
        public string MainColor;
        /// <summary>
        /// 默认值："false"
        /// 隐藏qq登录
        /// </summary>
        public string Hideqq;
        /// <summary>
        /// 默认值："false"
        /// 隐藏微博登录
        /// </summary>
        public string Hidesina;
        /// <summary>
        /// 默认值："false"
        /// 隐藏微信登录
        /// </summary>
        public string Hidewechat;
        /// <summary>
        /// 默认值："false"
        /// 匿名登陆按钮
        /// </summary>
        public string UserType;
        /// <summary>
        /// 用户协议显示文案，为空不显示
        /// </summary>
        public string UAgreementTxt;
        /// <summary>
        /// 用户协议跳转url，为空不显示
        /// </summary>
        public string UAgreementUrl;
        /// <summary>
        /// 倒计时时间
        /// </summary>
        public int countdown;
        /// <summary>
        /// 倒计时默认动作 1:取消登录操作，隐藏登录界面  2:登录成功并调用回调函数
        /// </summary>
        public int countdown_default_action;
        /// <summary>
        /// 1为中文 2为英文
        /// </summary>
        public int lang;
        /// <summary>
        /// Reserved pointers; leave them as IntPtr.Zero unless the SDK defines them.
        /// </summary>
        public IntPtr preserve1;
        public IntPtr preserve2;
        public IntPtr preserve3;
        public int version;

    }

    /// <summary>
    /// Native layout of LoginOptions, where every string is an unmanaged pointer. The caller
    /// allocates each pointer and must free it after the call.
    /// </summary>
    public struct LoginOptions_SDK
    {
        /// <summary>
        /// 主题类型 1：第一套 2：第二套 3：第三套 4：第四套
        /// </summary>
        public int Portal;
        /// <summary>
        /// 默认值："/"
        /// 头像路径，如果使用路径需要转换成ANSI编码
        /// </summary>
        public IntPtr CustomPhotoFullPath;
        /// <summary>
        /// 默认值："使用乐变智享APP登录/或者扫码登录"
        /// 提示文本
        /// </summary>
        public IntPtr LoginTxt;
        /// <summary>
        /// 域链接
        /// </summary>
        public IntPtr RealmImg;
        /// <summary>
        /// 默认值："#50CF5B",若传空字符串，则使用默认颜色值。
        /// 界面主题色
        /// </summary>
        public IntPtr MainColor;
        /// <summary>
        /// 默认值："false"
        /// 隐藏qq登录
        /// </summary>
        public IntPtr Hideqq;
        /// <summary>
        /// 默认值："false"
        /// 隐藏微博登录
        /// </summary>
        public IntPtr Hidesina;
        /// <summary>
        /// 默认值："false"
        /// 隐藏微信登录
        /// </summary>
        public IntPtr Hidewechat;
        /// <summary>
        /// 默认值："false"
        /// 匿名登陆按钮
        /// </summary>
        public IntPtr UserType;
        /// <summary>
        /// 用户协议显示文案，为空不显示
        /// </summary>
        public IntPtr UAgreementTxt;
        /// <summary>
        /// 用户协议跳转url，为空不显示
        /// </summary>
        public IntPtr UAgreementUrl;
        /// <summary>
        /// 倒计时时间
        /// </summary>
        public int countdown;
        /// <summary>
        /// 倒计时默认动作 1:取消登录操作，隐藏登录界面  2:登录成功并调用回调函数
        /// </summary>
        public int countdown_default_action;
        /// <summary>
        /// 1为中文 2为英文
        /// </summary>
        public int lang;
        /// <summary>
        /// Reserved fields that keep the struct size aligned with the native definition.
        /// </summary>
        public IntPtr preserve1;
        public IntPtr preserve2;
        public IntPtr preserve3;
        public int version;

    }

    /// <summary>
    /// Numbers match LoginOptions.lang: 1 is Chinese, 2 is English.
    /// </summary>
    public enum LanguageEnum
    {
        zh_cn = 1,
        en_us = 2,
    }


    /// <summary>
    /// 任务状态
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// 等待
        /// </summary>
        Waiting = 0,

        /// <summary>
        /// 检查本地传输列表
        /// </summary>
        CheckLocalFileInfo,

        /// <summary>
        /// 等待确认
        /// </summary>
        Confirming,

        /// <summary>
        /// 拒绝传输
        /// </summary>
        Reject,

        /// <summary>
        /// 暂停/继续
        /// </summary>
        Suspended,

        /// <summary>
        /// 传输中
        /// </summary>
        Transmitting,

        /// <summary>
        /// 传输取消
        /// </summary>
        TransferCancel,

        /// <summary>
        /// 传输完成
        /// </summary>
        TransferDone,

        /// <summary>
        /// 取消任务
        /// </summary>
        Cancel,
        /// <summary>
        /// 超载
        /// </summary>
        Oversized,

        /// <summary>
        /// 传输对象不存在
        /// </summary>
        TransferNoFile,

        /// <summary>
        /// 远端异常
        /// </summary>
        RemoteInError,

        /// <summary>
        /// WALN已关闭
        /// </summary>
        WlanClose,

        /// <summary>
        /// 蓝牙已关闭
        /// </summary>
        BleClose,

        /// <summary>
        /// 解绑
        /// </summary>
        UnPair,

        /// <summary>
        /// 错误
        /// </summary>
        InError = 99,

    }

    /// <summary>
    /// 任务类型
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Stored as an int in SubFileTransferProgress.type, so the values must stay 0 and 1.
        /// </summary>
        sender = 0,                     // 发送端
        receiver = 1,                   // 接收端
    }

    /// <summary>
    /// 文件传输控制请求的结构体
    /// </summary>
    public struct TransferFileControlRequest
    {
        /// <summary>
        /// Only taskId and socketSession are public; the other fields are private and keep their
        /// default values.
        /// </summary>
        public string taskId;				// 任务ID
        public string socketSession;		// 会话ID
        private TransferFileInfo fileInfo;		// 文件信息，可以用来发送单个文件信息
        private CancelTaskPolicy cancelTaskPolicy;// 取消传输任务的策略，用于将多个文件加入到同一个传输任务中时选择
    }

    /*
	文件信息
	*/
    public struct TransferFileInfo
    {
        /// <summary>
        /// 文件唯一标识
        /// </summary>
        public string id;
        /// <summary>
        /// 文本名称，例如 text.jpg
        /// </summary>
        public string name;
        /// <summary>
        /// 扩展名 例如 jpg
        /// </summary>
        public string extensionName;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long size;
        /// <summary>
        /// 文件哈希码值
        /// </summary>
        public string hashCode;
        /// <summary>
        /// The check result for hashCode.
        /// </summary>
        public HashCheckState hashCodeCheckStat;
        /// <summary>
        /// 文件路径
        /// </summary>
        public string path;
        /// <summary>
        /// 文件相对路径
        /// </summary>
        public string relativePath;
        /// <summary>
        /// 文件传输状态
        /// </summary>
        public FileState stat;
        /// <summary>
        /// 错误码
        /// </summary>
        public ErrorCode errorCode;
        /// <summary>
        /// Completion time as a long timestamp.
        /// </summary>
        public long doneTime;				// 文件传输完成时间
        public int progress;                // 传输进度信息
        public long transferLength;         // 已传输数据量（字节）
        /// <summary>
        /// Offset in bytes to resume from; 0 starts from the beginning of the file.
        /// </summary>
        public long offSet;                 // 断点续传的偏移量

    };

    /// <summary>
    /// Fires after a login attempt with a result string and an error code.
    /// </summary>
    public delegate void LOGIN_CALLBACK(string st, int errorCode);
    /// <summary>
    /// 退出登录回调
    /// </summary>
    /// <param name="errorCode">1:成功 2：暂时不能重试</param>
    public delegate void LOGOUT_CALLBACK(int errorCode);
    /// <summary>
    /// Receives the registration result as a single string.
    /// </summary>
    public delegate void REGISTER_CALLBACK(string result);
    public delegate void TRACKEVENT_CALLBACK(int errorCode);

    /// <summary>
    /// 发送C++消息的结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct LUDP_CONFIG
    {
        /// <summary>
        /// Sequential layout with Pack=1 and Unicode strings, so field order and sizes must match
        /// the native struct byte for byte. ByValTStr SizeConst counts characters, terminator
        /// included: 128 holds at most 127 characters, and longer text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string AppToken;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string AppVersionName;

        /// <summary>
        /// An unsigned 32-bit integer, matching the native field.
        /// </summary>
        public uint AppVersionCode;

        /// <summary>
        /// The cache path gets 256 characters, terminator included, so a path of 256 or more
        /// characters is cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string CacheDir;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Channel;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProxyServer;
        /// <summary>
        /// Marshals by default as a 4-byte Win32 BOOL, not as a single byte.
        /// </summary>
        public bool CustomProxy;
        public int LogLevel;

        /// <summary>
        /// The unit of this size is set by the native side.
        /// </summary>
        public uint CacheMaxSize;
    };

    /// <summary>
    /// A pair of unmanaged string pointers; whoever allocates them must free them.
    /// </summary>
    public struct ParamPair
    {
        public IntPtr Key;

        public IntPtr Value;
    }

    /// <summary>
    /// NotFound (4) is returned when no screen edge matches.
    /// </summary>
    public enum TaskbarLocation
    {
        Top = 0,
        Left = 1,
        Right = 2,
        Bottom = 3,
        NotFound = 4,
    }
}
