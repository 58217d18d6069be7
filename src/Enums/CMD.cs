namespace ValvaTo.Enums
{
    /// <summary>
    /// One-byte message type codes. AUDIO (0x22) is the same value used by
    /// CaptureAudioSDKService.MakeRequestPacket.
    /// </summary>
    internal class CMD
    {
        public const byte HEARTBEAT = 0x00;   //心跳

        public const byte SYS = 0x10;  //网络消息

        public const byte TRAFFICMONITOR = 0x01;   //网络数据监控

        public const byte BUSINESS = 0x11; //ble/usb among业务消息

        public const byte TRANSFER = 0x12;// ble/usb 字节传输业务消息

        public const byte MEDIA = 0x33;//画面数据流

        public const byte AUDIO = 0x22;// 声音数据流

        public const byte TOUCH = 0x44;//触控

        public const byte KEYBOARD = 0x55;//键盘（手机端没有其余的一般都是鼠标事件）

        public const byte BLE = 0x66;//BLE
    }
}
