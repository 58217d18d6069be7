using ValvaTo.Enums;

namespace ValvaTo.Model
{
    /// <summary>
    /// The peer of a file transfer: where its transfer ports are and who it is.
    /// </summary>
    public class XTDevice
    {
        public string ip { get; set; }

        public string commport { get; set; }

        public string dataport { get; set; }

        public string customizedName { get; set; }

        public string deviceId { get; set; }

        public DeviceType deviceType { get; set; }
    }

    /// <summary>
    /// One send of files to a peer.
    /// </summary>
    public class SendFileEventModel
    {
        public string Id { get; set; }

        public string Ip { get; set; }

        public string controlPort { get; set; }

        public string dataPort { get; set; }

        public string DeviceName { get; set; }

        /// <summary>
        /// 0 files, 1 a folder.
        /// </summary>
        public int TransferType { get; set; }

        /// <summary>
        /// The paths, joined by commas.
        /// </summary>
        public string NameList { get; set; }
    }
}
