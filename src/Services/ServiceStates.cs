namespace ValvaTo.Services
{
    /// <summary>
    /// What the network check found; None means nothing is wrong.
    /// </summary>
    public enum NetworkCheckStatus
    {
        None = 0,
        NetworkError = 1,
        WiFiNetworkRadio = 2,
        IPAddressError = 3,
    }

    /// <summary>
    /// What the update check found.
    /// </summary>
    public enum UpdateCheckState
    {
        None = 0,
        NetworkError = 1,
        ServiceError = 2,
        ForceUpdate = 3,
        Update = 4,
    }

    /// <summary>
    /// How a download ended.
    /// </summary>
    public enum DownloadTaskState
    {
        Finished = 0,
        Canceled = 1,
        Timeout = 2,
        Error = 3,
    }

    /// <summary>
    /// The codes of a CastResult.
    /// </summary>
    public static class CastResultCode
    {
        public const int Common_Success = 0;
        public const int Common_Failure = 1;
        public const int Common_Cancel = 2;
        public const int Common_CallTimeout = 3;
        public const int BizLogic_DeviceRegister_Refused = 100;
    }
}
