namespace ValvaTo.Enums
{
    /// <summary>
    /// 设备端类型
    /// </summary>
    public class UPnPDeviceType
    {
        /// <summary>
        /// Android phone device
        /// </summary>
        public const string Android_Phone = "A6CCE5";

        /// <summary>
        /// Windows pc device
        /// </summary>
        public const string Windows_PC = "A6CCE6";

        /// <summary>
        /// iOS phone device
        /// </summary>
        public const string iOS_Phone = "A6CCE7";

        /// <summary>
        /// Android pad device
        /// </summary>
        public const string Android_Pad = "A6CCE8";

        /// <summary>
        /// iPAD device
        /// </summary>
        public const string iPAD = "A6CCE9";

        /// <summary>
        /// Android tv device
        /// </summary>
        public const string Andorid_TV = "A6CCEA";

    }
}
