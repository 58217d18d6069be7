/*
 * Groups the integer codes for connection, casting, Wi-Fi Direct, login and payment states and
 * reasons. Every member has an explicit value, so reordering members never changes them. Several
 * names recur with different numbers in different enums, so values must not be cast from one enum
 * to another.
 */
namespace ValvaTo.Enums
{
    public enum AirplayState
    {
        Connected = 0,
        Coding = 1,
        Disconnected = 2,
    }

    /// <summary>
    /// No member is 0, so an unset field of this type holds an unnamed value rather than
    /// StartConnect.
    /// </summary>
    public enum BLSocketConnectType
    {
        StartConnect = 1,
        StartTraditionnalConnect = 2,
        RefuseInvite = 3,
    }

    public enum BLSocketResponseType
    {
        Refuse = 0,
        Success = 1,
        Cancel = 2,
        Fail = 3,
        AlreadyConnect = 4,
        SystemHotspotNotWLAN = 5,
    }

    /// <summary>
    /// Members are listed out of numeric order; DeviceRegister is 0 and so the default.
    /// </summary>
    public enum BusinessCMD
    {
        DeviceRegister = 0,
        ChannelConfirm = 220,
        BusinessPort = 26,
        StartCast = 1,
        StopCast = 25,
        Disconnect = 5,
        PrepareCast = 203,
    }

    public enum CaptureDataType
    {
        Video = 1,
        Audio = 2,
    }

    public enum CaptureQuality
    {
        High = 0,
        Medium = 1,
        Low = 2,
    }

    public enum CastDesktopFlowType
    {
        FlowToPhone = 0,
        FlowToTV = 1,
    }

    public enum CastFailType
    {
        TcpConnectFail = 0,
        TimeOut = 1,
        AreadyPair = 2,
        Cancel = 3,
    }

    /// <summary>
    /// SystemHotspotNotWLAN is 6 here but 5 in BLSocketResponseType and 11 in WiFiDirectConnect, so
    /// a cast between them changes the meaning.
    /// </summary>
    public enum ConnectHotspotReason
    {
        SystemHotspotAlreadyStarted = 1,
        WiFiDirectStartByOther = 2,
        DeviceWatcherNotFind = 3,
        FromIdFail = 4,
        DeviceNameEmpty = 5,
        SystemHotspotNotWLAN = 6,
    }

    public enum ConnectMethod
    {
        List = 0,
        QRCode = 1,
        ProjectionCode = 2,
    }

    /// <summary>
    /// DevType numbers device kinds differently from DeviceType: DevType.PC is 5 while
    /// DeviceType.WindowsPC is 1, so casting 5 into DeviceType yields Mac.
    /// </summary>
    public enum DevType
    {
        MB = 0,
        IPhone = 1,
        Android = 2,
        AndroidPAD = 3,
        iPAD = 4,
        PC = 5,
    }

    /// <summary>
    /// Values 1 to 7 match BusinessModelDevType member for member, so a cast between the two keeps
    /// the meaning; None (100) has no counterpart there.
    /// </summary>
    public enum DeviceType
    {
        WindowsPC = 1,
        TV = 2,
        IOS = 3,
        Android = 4,
        Mac = 5,
        AndroidPad = 6,
        iPad = 7,
        None = 100,
    }

    public enum FeedbackType
    {
        UserError = 0,
        UserFeedback = 1,
        AutoFeedback = 2,
    }

    /// <summary>
    /// Sender and Reciever are aliases of PC and NotPC, so ToString on value 1 may return either
    /// name, and a switch cannot list both names of a pair.
    /// </summary>
    public enum LUDPActionConnectDirectionType
    {
        PC = 1,
        NotPC = 2,
        Sender = PC,
        Reciever = NotPC,
    }

    public enum LUDPActionDeviceType
    {
        PC = 0,
        Cast = 1,
        Android = 2,
        iOS = 3,
    }

    public enum LoginType
    {
        GALRORA = 0,
        EVRITRA = 1,
    }

    public enum MemberPayment
    {
        Unknow = 0,
        WeixinApp = 1,
        AlipayApp = 2,
        WeixinQRCode = 3,
        AlipayQRCode = 4,
        AppleIAP = 5,
        WeixinMiniProgram = 6,
    }

    public enum NamespaceId
    {
        BluetoothSigAssignedNumber = 1,
        ReservedForFutureUse = 2,
    }

    public enum OECAST_SCREEN_CALIBRATION_DATA
    {
        oecast_screen_calibration_request = 1,
        oecast_screen_calibration_data = 2,
        oecast_screen_calibration_step = 3,
        oecast_rotation = 4,
        disconnect = 5,
    }

    public enum OSType
    {
        Android = 0,
        iOS = 1,
        Windows = 2,
    }

    public enum ScreenStatus
    {
        Lock = 0,
        Unlock = 1,
        Home = 3,
        EXIT_APP_PROCESS = 6,
    }

    public enum VideSize
    {
        Size_800 = 800,
        Size_1920 = 1920,
    }

    public enum WiFiDirectConnect
    {
        DeviceNotFind = 0,
        TimeOut = 1,
        FromIdWaitTimeout = 2,
        FromIdFailed = 3,
        FromIdConnectTimeout = 4,
        APIPNotRight = 5,
        FromIdRefuse = 6,
        UnknownError = 7,
        AndroidMode = 8,
        CancelConnect = 9,
        DeviceNameEmpty = 10,
        SystemHotspotNotWLAN = 11,
    }

    public enum WiFiDirectStatus
    {
        StartedByOther = 0,
        Started = 1,
        CantStart = 2,
        IntnetNotConnect = 3,
        CanNotUse = 4,
        CanUse = 5,
        NotHaveSystemHotspot = 6,
    }

    public enum WiFiDirectType
    {
        System = 0,
        Advertisement = 1,
        None = 2,
    }

    /// <summary>
    /// Values follow the low word of the Win32 WM_ACTIVATE wParam, where 0 means inactive, here
    /// named Deactivated.
    /// </summary>
    public enum WindowActive
    {
        WA_ACTIVE = 1,
        WA_CLICKACTIVE = 2,
        Deactivated = 0,
    }
}
