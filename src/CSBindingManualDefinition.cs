using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ValvaTo;

/// <summary>
/// Receives the result as one string, so any structure in it has to be parsed by the handler.
/// </summary>
public delegate void BIND_CALLBACK(string result);
/// <summary>
/// Values are the Windows message-filter actions and are passed to the system unchanged, so they
/// must not be renumbered.
/// </summary>
public enum ChangeFilterAction : uint
{
    /// <summary>将窗口的消息筛选器重置为默认值</summary>
    MSGFLT_RESET = 0x00000000,

    /// <summary>将指定的消息添加到筛选器列表中，以将接收到窗口的消息绕过UIPI</summary>
    MSGFLT_ALLOW = 0x00000001,

    /// <summary>从这个窗口的消息筛选器列表中删除指定的消息，让他们用过滤给UIPI。除非该消息被包含在另一个消息筛选器列表，例如，如果该消息添加到默认筛选器列表，，UIPI强度来自 windows 线程的队列，或者事件的消息约束到一个更严格的过滤器。</summary>
    MSGFLT_DISALLOW = 0x00000002
}
/// <summary>
/// Reported back by the system after a filter change; the numbers must stay as they are to be read
/// correctly.
/// </summary>
public enum ChangeFilterStatu : uint
{
    /// <summary>消息不已配置</summary>
    MSGFLTINFO_NONE = 0x00000000,

    /// <summary>消息总是允许通过任何消息筛选器。</summary>
    MSGFLTINFO_ALREADYALLOWED_FORWND = 0x00000001,

    /// <summary>消息始终禁止通过任何消息筛选器。</summary>
    MSGFLTINFO_ALREADYDISALLOWED_FORWND = 0x00000002,

    /// <summary>消息允许通过线程队列筛选器或消息筛选器，因为它的优先级更高。</summary>
    MSGFLTINFO_ALLOWED_HIGHER = 0x00000003

}
/// <summary>
/// CbSize must be set to the struct size before the native call, or the system rejects the struct.
/// </summary>
public struct ChangeFilterStruct
{
    public uint CbSize;
    public ChangeFilterStatu ExtStatus;
}
/// <summary>
/// Older flag set for the process-wide filter call, as opposed to the per-window actions above.
/// </summary>
public enum ChangeWindowMessageFilterFlags : uint
{
    /// <summary>消息添加到消息筛选器列表中;如果另一个消息筛选器列表或系统阻塞，该消息仍然不能通过。</summary>
    MSGFLT_ADD = 1,

    /// <summary>从消息筛选器列表中移除消息;如果另一个消息筛选器列表或系统允许，消息仍然可以通过。</summary>
    MSGFLT_REMOVE = 2
}
/// <summary>
/// Native code calls this with the Cdecl convention; a managed instance passed as this delegate
/// must be kept referenced for as long as native code can call it, or it can be collected while
/// still in use.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
public unsafe delegate void CheckBlueAndWifiResult(string buffer, int len);
/// <summary>
/// Both fields are private and nothing here sets them, so a value of this struct carries its
/// defaults unless it is filled through serialization.
/// </summary>
public struct ControlMsg
{
    ControlTopic topic;

    string modelJson;

}

/// <summary>
/// Numbers travel between devices, so existing values must not change; new topics go after
/// FileTransferEnd.
/// </summary>
public enum ControlTopic
{
    /// <summary>
    /// 控制中心下发任务执行指令
    /// </summary>
    FileTransferRequest = 0,

    /// <summary>
    /// 任务执行
    /// </summary>
    FileTransferConfirming = 1,

    /// <summary>
    /// 控制中心下发下载指令
    /// </summary>
    FileDownloadRequest = 2,

    /// <summary>
    /// 取消下载
    /// </summary>
    CancelDownload = 3,

    /// <summary>
    /// 响应取消下载
    /// </summary>
    CancelDownloadResponse = 4,

    /// <summary>
    /// 文件下载结束
    /// </summary>
    FileDownloadEnd = 5,

    /// <summary>
    /// 传输存在错误文件
    /// </summary>
    TaskInBlockOutError = 6,

    /// <summary>
    /// 传输结束文件
    /// </summary>
    FileTransferEnd = 7,

}
/// <summary>
/// Numbers follow the Windows dialog result codes, which is why they are not in order.
/// </summary>
public enum ButtonResult : int
{
    Abort = 3,
    Cancel = 2,
    Ignore = 5,
    No = 7,
    None = 0,
    OK = 1,
    Retry = 4,
    Yes = 6
}
/// <summary>
/// Passed as an int, so its values must stay fixed.
/// </summary>
public enum CancelTaskPolicy : int
{
    DoNothing = 0,
    DeleteUnfinished = 1,
    DeleteTaskFile = 2,
}
/// <summary>
/// The two pointers are native strings owned by the caller and must be copied out during the
/// callback rather than held afterwards.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
public unsafe delegate void CastCallback(int msg, IntPtr clientname, IntPtr clientid);
public enum CastStatus
{
    /// <summary>
    /// 初始状态
    /// </summary>
    Device_Init = 0,

    /// <summary>
    /// 投屏中
    /// </summary>
    Casting = 1,

    /// <summary>
    /// 锁屏
    /// </summary>
    ScreenLock = 2
}
/// <summary>
/// The data pointer is only valid for len bytes and only during the call, so it must be copied
/// before returning.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
public unsafe delegate void BluetoothData(IntPtr data, int len);
public enum CoverStrategy : int
{
    /// <summary>
    /// 跳过
    /// </summary>
    Skip = 0,
    /// <summary>
    /// 重写
    /// </summary>
    ReWrite = 1,
    /// <summary>
    /// 附加
    /// </summary>
    Append = 2
}
/// <summary>
/// NoError is -2, not 0, so a zero result must not be read as success; zero is not defined here.
/// </summary>
public enum ErrorCode : int
{
    NoError = -2,
    Error = -1,
    NetworkError = 1,
    IOError = 2,
    FileNotExist = 3,
    FolderNotExist = 4,
    UnInit = 5,
    Inited = 6,
    ConnectUnInit = 7,
    FileReadLengthAbnormal = 8,
}
public enum FileState : int
{
    /// <summary>
    /// 等待下载
    /// </summary>
    f_Waiting = 0,
    /// <summary>
    /// 被拒绝
    /// </summary>
    f_Reject = 1,
    /// <summary>
    /// 禁止传输
    /// </summary>
    f_Suspended = 2,
    /// <summary>
    /// 传输中
    /// </summary>
    f_Transmitting = 3,
    /// <summary>
    /// 传输取消
    /// </summary>
    f_TransferCancel = 4,
    /// <summary>
    /// 已下载
    /// </summary>
    f_TransferDone = 5,
    /// <summary>
    /// 出错
    /// </summary>
    f_Error = 6
}
/// <summary>
/// type is 1 for an error reported by the receiver and 2 for one reported by the sender.
/// </summary>
public struct FileTransferError
{
    public string taskId;

    public int errorCode;

    public int type; //1.接收端错误上报/2.发送端错误上报
}
/// <summary>
/// transferRate is in bytes per second; transferLength is a long so totals past 2 GB do not
/// overflow.
/// </summary>
public struct FileTransferProgress
{
    public string taskId;

    public int progress;

    public long transferLength;

    public long transferRate;//传输速率 byte/s

    public TaskType type;
}
/// <summary>
/// 任务请求
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct FileTransferRequestInfo
{
    public string taskId;

    /// <summary>
    /// 发送者ip
    /// </summary>
    public string senderIp;

    /// <summary>
    /// 接收者IP地址
    /// </summary>
    public string receiveIp;

    public string senderDeviceId;

    /// <summary>
    /// 接收者ID
    /// </summary>
    public string receiveDeviceId;

    public string senderDeviceName;

    /// <summary>
    /// 目标设备名
    /// </summary>
    public string receiveDeviceName;

    /// <summary>
    /// 设备类型
    /// </summary>
    PhysicalDeviceType senderDeviceType;

    /// <summary>
    /// 目标设备类型
    /// </summary>
    PhysicalDeviceType receiveDeviceType;
    long bufferSize;
    /// <summary>
    /// 传输方向
    /// </summary>
    int transferType;

    /// <summary>
    /// 根目录名
    /// </summary>
    public List<string> nameList;

    /// <summary>
    /// 文件 名字;lenth;fastHash;fullHash;是否为文件夹
    /// </summary>
    public List<TransferFileInfo> fileList;

    public string thumbnail;

}
/// <summary>
/// bufferSize is 0 when the sender named no buffer size.
/// </summary>
public struct FileTransferResponseInfo
{
    /// <summary>
    /// 任务Id
    /// </summary>
    public string taskId;

    /// <summary>
    /// 发送者的id
    /// </summary>
    public string senderDeviceId;

    /// <summary>
    /// 接收者的id
    /// </summary>
    public string receiveDeviceId;

    /// <summary>
    /// 接收者的设备名称
    /// </summary>
    public string receiveDeviceName;

    /// <summary>
    /// 接收设备类型
    /// </summary>
    public PhysicalDeviceType receiveDeviceType;

    /// <summary>
    /// 响应类型
    /// </summary>
    public ResponseType type;

    /// <summary>
    /// 接受者的空间余量
    /// </summary>
    public long maxFileSize;

    /// <summary>
    /// 发送端的指定buffer大小，若无，设为0
    /// </summary>
    public long bufferSize;
}
public struct FileTransferState
{
    /// <summary>
    ///任务ID
    /// </summary>
    public string taskId;

    /// <summary>
    /// 当前任务状态
    /// </summary>
    public TaskState stat;

    /// <summary>
    /// 错误码
    /// </summary>
    public ErrorCode errorCode;

    public TaskType type;

    public HashCheckState hashCodeCheckStat;
}
/// <summary>
/// Keeps the request alongside live state; progress and the hash state are updated apart from
/// requestInfo.
/// </summary>
public struct FileTransferTask
{

    public TaskState stat;
    public HashCheckState hashCodeCheckStat;
    public TaskType type;
    
    public int remotePort;
    public int localPort;

    public long bufferSize;
    public int progress;

    public FileTransferRequestInfo requestInfo;

}
/// <summary>
/// device comes with its length len; like the other native callbacks, the delegate must be kept
/// alive while registered.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
public unsafe delegate void FunDeviceInfo(string device, int len);

/// <summary>
/// Managed form of the options; portal is 1 for the user center and 2 for a partner portal.
/// </summary>
public unsafe struct Half2FullOptions
{
    /// <summary>
    /// 1.用户中心
    /// 2.合作方门户
    /// </summary>
    public int portal; //1.用户中心

    public string CustomPhotoFullPath;
    public string LoginTxt;
    public string RealmImg;
    public string MainColor;
    public string UserType;
    public string UAgreementTxt;
    public string UAgreementUrl;
    public int lang;
}
/// <summary>
/// Native twin of Half2FullOptions with strings as pointers; fields must stay in the same order,
/// and whoever allocates those pointers must free them once the native call no longer needs them.
/// </summary>
public unsafe struct Half2FullOptions_SDK
{
    public int portal;
    public IntPtr CustomPhotoFullPath;
    public IntPtr LoginTxt;
    public IntPtr RealmImg;
    public IntPtr MainColor;
    public IntPtr UserType;
    public IntPtr UAgreementTxt;
    public IntPtr UAgreementUrl;
    public int lang;
}
/// <summary>
/// Hash_PartCheckFailed means only the first part of the file failed to match while the whole file
/// passed, so a later Hash_CheckFailed message should then be ignored.
/// </summary>
public enum HashCheckState : int
{
    /// <summary>
    /// 发送端hashCode尚未接受到
    /// </summary>
    Hash_Wait = 0,
    /// <summary>
    /// 发送端接收到hashCode
    /// </summary>
    Hash_Received = 1,
    /// <summary>
    /// 校验中
    /// </summary>
    Hash_Checking = 2,
    /// <summary>
    /// hashCode检验通过
    /// </summary>
    Hash_Success = 3,
    /// <summary>
    /// hashCode根本校验不通过
    /// </summary>
    Hash_CheckFailed = 4,
    /// <summary>
    /// 校验过程报错
    /// </summary>
    Hash_CheckError = 5,
    /// <summary>
    /// hashCode会比对文件的前两百万bytes部分数据，当hashCode校验对前200Mb数据进行校验时，会检查到hashCode校验不通过
    /// 但是文件整体却验证通过，此时不应理会后续的HashCheckFailed的消息
    /// </summary>
    Hash_PartCheckFailed = 6,
    /// <summary>
    /// 校验过程报错
    /// </summary>
    Hash_PartCheckError = 7
}
/// <summary>
/// None is 0, the default, so an unset value means no hash.
/// </summary>
public enum HashModel : int
{
    None,
    /// <summary>
    /// 整体
    /// </summary>
    FullHash,
    /// <summary>
    /// 快速
    /// </summary>
    FastHash
}
