/*
 * Enumerates business-protocol codes for device type, OS, capability and touch actions. It also
 * covers file types whose Description attributes carry display text, payment channels and window
 * styles. Values are explicit and sometimes skip numbers, as in BizType, so unlisted integers can
 * reach code through casts.
 */
using System.ComponentModel;

namespace ValvaTo.Model
{
    /// <summary>
    /// Numbering is the reverse of LoginType (GALRORA is 1 here but 0 there).
    /// </summary>
    public enum BannerType
    {
        Evritra = 0,
        GALRORA = 1,
    }

    /// <summary>
    /// Values 6 and 7 are unused; casting 6 to BizType gives an unnamed value that a switch sends
    /// to its default branch.
    /// </summary>
    public enum BizType
    {
        DeviceStateCheck = 0,
        CopyPastShare = 1,
        SmartControl = 2,
        MirrorCast = 3,
        CastStatusControl = 4,
        DeviceDisconnect = 5,
        TrafficMonitor = 8,
    }

    public enum BusinessA2dpStatus
    {
        DeviceNotSupport = 0,
        Support = 1,
    }

    public enum BusinessBleStatus
    {
        Close = 0,
        Open = 1,
        NotSupport = 2,
    }

    /// <summary>
    /// Android, iOS and Windows share 0 to 2 with OSType; value 3 exists only here.
    /// </summary>
    public enum BusinessDeviceOS
    {
        Android = 0,
        iOS = 1,
        Windows = 2,
        MacOD = 3,
    }

    public enum BusinessHidStatus
    {
        NotSupport = 0,
        Support = 1,
        BusinessNotSupport = 2,
    }

    /// <summary>
    /// Numbered like DeviceType 1 to 7, so a cast between the two keeps the meaning.
    /// </summary>
    public enum BusinessModelDevType
    {
        PC = 1,
        TV = 2,
        iPhone = 3,
        AndroidPhone = 4,
        MAC = 5,
        AndroidPad = 6,
        iPad = 7,
    }

    public enum BusinessSmartControlType
    {
        EndControl = 0,
        BeginControl = 1,
    }

    public enum BusinessStatus
    {
        Success = 0,
        ArgsError = 100,
        SmartControlFail = 101,
        DeviceConnected = 102,
    }

    public enum BusinessSystemPermisssion
    {
        No = 0,
        Yes = 1,
    }

    public enum BusinessTouchAction
    {
        Begin = 0,
        End = 1,
        Move = 2,
        Cancel = 3,
        LongPress = 4,
    }

    /// <summary>
    /// Description text is read through reflection, from the DescriptionAttribute on the field
    /// whose name ToString returns; values 0 to 12 are contiguous.
    /// </summary>
    public enum FileType
    {
        [Description("安装包")]
        apk = 0,
        [Description("音频")]
        audio = 1,
        [Description("压缩包")]
        compress = 2,
        [Description("excel")]
        excel = 3,
        [Description("图片")]
        image = 4,
        [Description("文件")]
        File = 5,
        [Description("pdf")]
        pdf = 6,
        [Description("txt")]
        txt = 7,
        [Description("视频")]
        video = 8,
        [Description("word")]
        word = 9,
        [Description("ppt")]
        ppt = 10,
        [Description("截屏")]
        ScreenShot = 11,
        [Description("文本")]
        Text = 12,
    }

    public enum MsgType
    {
        MessageRequest = 1,
        MessageResponse = 2,
    }

    /// <summary>
    /// evritra 0 and galrora 1 follow BannerType's order, which is the reverse of LoginType.
    /// </summary>
    public enum PayChannel
    {
        evritra = 0,
        galrora = 1,
        gartatia = 2,
        selneza = 3,
        bratelix = 4,
    }

    public enum TrafficMonitorSupport
    {
        No = 0,
        Yes = 1,
    }

    public enum WindowStyle
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
