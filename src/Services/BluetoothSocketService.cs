/*
 * Hosts a Bluetooth RFCOMM server for one service UUID. Init checks whether Bluetooth is on,
 * creates the service provider, binds a socket listener and starts advertising. The first incoming
 * connection stops advertising, records the peer's address and socket, and runs a read loop. That
 * loop decodes framed messages and passes each body, with the service UUID, to the registered
 * callbacks. Sends go through the writer made for that connection, so nothing goes out before a
 * peer connects, and two read failures in a row tear the whole service down.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Rfcomm;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;
using Buffer = System.Buffer;

namespace ValvaTo.Services
{
    public class BluetoothSocketService
    {
        // The Id of the Service Name SDP attribute
        public const UInt16 SdpServiceNameAttributeId = 0x100;

        // The SDP Type of the Service Name SDP attribute.
        // The first byte in the SDP Attribute encodes the SDP Attribute Type as follows :
        //    -  the Attribute Type size in the least significant 3 bits,
        //    -  the SDP Attribute Type value in the most significant 5 bits.
        public const byte SdpServiceNameAttributeType = (4 << 3) | 5;

        // The value of the Service Name SDP attribute
        public const string SdpServiceName = "Bluetooth Rfcomm Chat Service";

        private RfcommServiceProvider rfcommProvider;
        private StreamSocketListener socketListener;
        /// <summary>
        ///     The Chat Socket
        /// </summary>
        private StreamSocket socket;

        /// <summary>
        ///     The Chat Writer
        /// </summary>
        private DataWriter writer;

        /// <summary>
        /// Holds the peer's address as 12 upper-case hex digits; it is set on connection and read
        /// by SendMacaddressMessage.
        /// </summary>
        string connectMac = "";

        /// <summary>
        /// A multicast delegate: every action added through AddBluetoothSocketMessageAction gets
        /// the service UUID and the decoded body.
        /// </summary>
        private Action<Guid, string> ReceiveBluetoothSocketMessage;

        private Guid serviceId;

        private TaskCompletionSource<bool> btIsEnableTs;
        public BluetoothSocketService(Guid serviceUuid)
        {
            this.serviceId = serviceUuid;
        }

        public async Task Init()
        {
             // A new source is made on each Init, so a repeated Init doesn't complete one that is
             // already completed.
             btIsEnableTs = new TaskCompletionSource<bool>();
            AppService.Instance.TraceWriteline("启动蓝牙 Socket 前，检查蓝牙是否开启");
            LogHelper.Info("启动蓝牙 Socket 前，检查蓝牙是否开启"); 
            bool isEnable = await ServiceSystem.GetBluetoothIsEnabledAsync();
            AppService.Instance.TraceWriteline("启动蓝牙 Socket 前，检查蓝牙是否开启，结果：" + isEnable);
            LogHelper.Info("启动蓝牙 Socket 前，检查蓝牙是否开启，结果：" + isEnable); 
            // When Bluetooth is off there is no delay and no retry, and Init goes straight on to
            // create the provider.
            if (isEnable)
            {
                await Task.Delay(2000);
                btIsEnableTs.SetResult(true);
            }

            AppService.Instance.TraceWriteline("蓝牙开启，结果：" + isEnable);
            LogHelper.Info("蓝牙开启，结果：" + isEnable); 

            // With Bluetooth off the provider can't be made; that failure is logged below like a
            // failed advertisement, so the other services still start.
            try
            {
                rfcommProvider = await RfcommServiceProvider.CreateAsync(RfcommServiceId.FromUuid(serviceId));
                // Create a listener for this service and start listening
                socketListener = new StreamSocketListener();
                socketListener.ConnectionReceived += SocketListener_ConnectionReceived;
                // Bound before advertising starts, so a connection finds the listener.
                await socketListener.BindServiceNameAsync(rfcommProvider.ServiceId.AsString(), SocketProtectionLevel.BluetoothEncryptionAllowNullAuthentication);
                AppService.Instance.TraceWriteline("serviceId = " + rfcommProvider.ServiceId.AsString());
                LogHelper.Info("serviceId = " + rfcommProvider.ServiceId.AsString()); 

                // Passing true makes the SDP record radio discoverable while advertising.
                rfcommProvider.StartAdvertising(socketListener, true);
                AppService.Instance.TraceWriteline("蓝牙 socket 初始化成功");
                LogHelper.Info("蓝牙 socket 初始化成功"); 
            }
            catch (Exception ex)
            {
                // If you aren't able to get a reference to an RfcommServiceProvider, tell the user why.  Usually throws an exception if user changed their privacy settings to prevent Sync w/ Devices.  
                AppService.Instance.TraceWriteline("蓝牙 socket 初始化失败 : " + ex.Message);
                LogHelper.Info("蓝牙 socket 初始化失败 : " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Handlers are combined with +=, so adding the same handler twice makes it run twice for
        /// each message.
        /// </summary>
        public void AddBluetoothSocketMessageAction(Action<Guid, string> action)
        {
            this.ReceiveBluetoothSocketMessage += action;
        }

        /// <summary>
        /// Builds the raw Service Name SDP record under attribute 0x100: type byte 0x25 (type 4,
        /// size code 5), one length byte, then the UTF-8 name. The name has 29 ASCII characters, so
        /// its length byte is 29, the same as its byte count.
        /// </summary>
        private void InitializeServiceSdkAttribute(RfcommServiceProvider rfcommProvider)
        {
            DataWriter sdpWriter = new Windows.Storage.Streams.DataWriter();

            // Write the Service Name Attribute.
            sdpWriter.WriteByte(SdpServiceNameAttributeType);

            // The length of the UTF-8 encoded Service Name SDP Attribute.
            sdpWriter.WriteByte((byte)SdpServiceName.Length);

            // The UTF-8 encoded Service Name value.
            sdpWriter.UnicodeEncoding = Windows.Storage.Streams.UnicodeEncoding.Utf8;
            sdpWriter.WriteString(SdpServiceName);

            // Set the SDP Attribute on the RFCOMM Service Provider.
            rfcommProvider.SdpRawAttributes.Add(SdpServiceNameAttributeId, sdpWriter.DetachBuffer());
        }

        
        /// <summary>
        /// Runs for each accepted connection and is not awaited by the listener. It stays in the
        /// read loop for as long as the connection lasts.
        /// </summary>
        private async void SocketListener_ConnectionReceived(StreamSocketListener sender, StreamSocketListenerConnectionReceivedEventArgs args)
        {
            AppService.Instance.TraceWriteline("SocketListener_ConnectionReceived 开启");
            LogHelper.Info("SocketListener_ConnectionReceived 开启"); 
            try
            {
                // Stop advertising/listening so that we're only serving one client
                rfcommProvider.StopAdvertising();

                // Resolves the peer from its host name to get its 48-bit address. Any failure here
                // is logged and the handler leaves before the socket or writer is set.
                var remoteDevice = await BluetoothDevice.FromHostNameAsync(args.Socket.Information.RemoteHostName);
                LogHelper.Info("蓝牙 socket 连接中 mac :" + remoteDevice.BluetoothAddress);
                // X12 gives 12 zero-padded upper-case hex digits, so address 0x001A7DDA7113
                // becomes "001A7DDA7113".
                this.connectMac = remoteDevice.BluetoothAddress.ToString("X12");

                AppService.Instance.TraceWriteline("蓝牙 socket 连接成功，mac :" + remoteDevice.BluetoothAddress);
                LogHelper.Info("蓝牙 socket 连接成功，mac :" + remoteDevice.BluetoothAddress);

                socket = args.Socket;
                socket.Control.KeepAlive = true;
            }
            catch (Exception e)
            {
                AppService.Instance.TraceWriteline("处理连接异常 :" + e.Message);
                LogHelper.Info("处理连接异常 :" + e.Message);
                return;
            }
            // The writer exists only after a connection gets this far, and SendRfcommMessage
            // checks for it before writing.
            writer = new DataWriter(socket.OutputStream);

            DataReader reader = new DataReader(socket.InputStream);
            // Tracks consecutive failures: a failed read sets it and a good read clears it, so
            // only a second failure in a row disconnects.
            bool remoteDisconnection = false;
            while (true)
            {
                try
                {
                    /*****
                     * 消息格式 ：
                     * 位 | 描述
                     * 1 | 消息类型 : 16 Macaddress 或 17 客户端幕布 Json消息
                     * 2、3、4、5 | 当消息类型传 17 时，后面长度传消息体Json的长度，消息类型传 16 时不传
                     * 6-24 | macaddress 或 Json消息
                     */
                    await reader.LoadAsync(1);

                    // The type byte is consumed to keep the frame aligned, but every body goes to
                    // the callbacks whatever its type.
                    byte messageType = reader.ReadByte();

                    await reader.LoadAsync(4);

                    // DataReader reads big-endian by default, which matches the length bytes
                    // SendRfcommMessage writes. For example, 00 00 00 02 gives 2.
                    uint messageLen = reader.ReadUInt32();
                    AppService.Instance.TraceWriteline("接收到蓝牙消息长度：" + (int)messageLen);
                    LogHelper.Info("接收到蓝牙消息长度：" + (int)messageLen);
                    // The earlier loads may already hold part of the body, so only the missing
                    // bytes are requested. With a length of 10 and 3 bytes buffered, 7 more are
                    // loaded.
                    if (messageLen > reader.UnconsumedBufferLength)
                    {
                        await reader.LoadAsync(messageLen - reader.UnconsumedBufferLength);
                    }
                    // Decodes messageLen code units with the reader's encoding, which is UTF-8
                    // unless changed.
                    string message = reader.ReadString(messageLen);
                    AppService.Instance.TraceWriteline("接收到蓝牙消息：" + message);
                        LogHelper.Info("接收到蓝牙消息：" + message);
                    remoteDisconnection = false;
                    this.ReceiveBluetoothSocketMessage?.Invoke(this.serviceId, message);
                }
                catch (Exception e)
                {
                    AppService.Instance.TraceWriteline("接收蓝牙 socket 消息异常 :" + e.Message);
                    LogHelper.Info("接收蓝牙 socket 消息异常 :" + e.Message);
                    if (remoteDisconnection)
                    {
                        Disconnect();
                        return;
                    }
                    remoteDisconnection = true;
                }
            }
        }

        /// <summary>
        /// Releases the provider, listener, writer and socket, each in its own try so one failed
        /// release doesn't stop the rest. Every field ends up null either way. Nothing here
        /// advertises again, so a new connection needs a new Init.
        /// </summary>
        private void Disconnect()
        {
            LogHelper.Info("蓝牙 socket 链接关闭");
            if (rfcommProvider != null)
            {
                try
                {
                    rfcommProvider.StopAdvertising();
                    rfcommProvider = null;
                }
                catch (Exception ex)
                {
                    rfcommProvider = null;
                }
            }
            if (socketListener != null)
            {
                try
                {
                    socketListener.Dispose();
                    socketListener = null;
                }
                catch (Exception e)
                {
                    socketListener = null;
                }
            }
            if (writer != null)
            {
                try
                {
                    writer.DetachStream();
                    writer = null;
                }
                catch (Exception ex)
                {
                    writer = null;
                }
            }
            if (socket != null)
            {
                try
                {
                    socket.Dispose();
                    socket = null;
                }
                catch (Exception ex)
                {
                    socket = null;
                }
            }
        }

        /// <summary>
        /// Sends a fixed 18-byte frame: byte 0 is 0x10 (type 16), byte 11 is 2, bytes 12 to 17 hold
        /// the peer address, and the rest are zero. For example, "001A7DDA7113" puts 00 1A 7D DA 71
        /// 13 at bytes 12 to 17. The msg argument is used only in the log.
        /// </summary>
        public async Task SendMacaddressMessage(string msg)
        {
            try
            {
                byte[] msgBytes = new byte[18];
                msgBytes[0] = 0x10;
                msgBytes[11] = 0x2;
                // Colons and dashes are stripped, so both separated and bare forms pass the
                // 12-hex-digit check. An empty address, as before any connection, fails the check
                // and is logged below.
                string macStr = connectMac.Replace(":", "").Replace("-", "");

                // 验证MAC地址格式
                if (macStr.Length != 12 || !System.Text.RegularExpressions.Regex.IsMatch(macStr, "^[0-9A-Fa-f]{12}$"))
                {
                    throw new ArgumentException("Invalid MAC address format");
                }

                // 将MAC地址转换为字节数组
                byte[] macBytes = new byte[6];
                for (int i = 0; i <= 5; i++)
                {
                    // Each pair of hex digits becomes one byte in order: digits 0 and 1 make byte
                    // 0, and so on up to digits 10 and 11 for byte 5.
                    macBytes[i] = Convert.ToByte(macStr.Substring(i * 2, 2), 16);
                }

                // 复制MAC地址字节到消息字节数组中
                Buffer.BlockCopy(macBytes, 0, msgBytes, 12, macBytes.Length);

                writer.WriteBytes(msgBytes);
                await writer.StoreAsync();
                LogHelper.Info("发送蓝牙 socket 消息.Message:" + msg + ",Macaddress:" + connectMac);
                AppService.Instance.TraceWriteline("发送蓝牙 socket 消息.Message:" + msg + ",Macaddress:" + connectMac);
            }
            catch (Exception e)
            {
                AppService.Instance.TraceWriteline("发送蓝牙消息异常，Message:" + e.Message);
                LogHelper.Info("发送蓝牙消息异常，Message:" + e.Message);
            }
        }

        /// <summary>
        /// Frames text as type 0x11 (17), then a 4-byte big-endian body length, then the UTF-8
        /// body. For example, "hi" gives 11 00 00 00 02 68 69. Without a connection the writer is
        /// null and nothing is sent; write errors are swallowed.
        /// </summary>
        public async Task SendRfcommMessage(string msg)
        {
            try
            {
                if (writer != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(msg);
                    var msgBytes = new byte[5 + bytes.Length];
                    Buffer.BlockCopy(bytes, 0, msgBytes, 5, bytes.Length);
                    //消息体部分
                    msgBytes[0] = 0x11;
                    var sizeBytes = BitConverter.GetBytes((UInt32)bytes.Length);
                    // BitConverter follows host byte order, so on a little-endian host reversing
                    // gives the big-endian length the reader expects.
                    Array.Reverse(sizeBytes);
                    Buffer.BlockCopy(sizeBytes, 0, msgBytes, 1, sizeBytes.Length);

                    writer.WriteBytes(msgBytes);
                    await writer.StoreAsync();
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Polls once a second until Bluetooth is on, then waits two seconds, completes
        /// btIsEnableTs and stops.
        /// </summary>
        async Task we()
        {
            while (true)
            {
                AppService.Instance.TraceWriteline("启动蓝牙 Socket 前，检查蓝牙是否开启");
                LogHelper.Info("启动蓝牙 Socket 前，检查蓝牙是否开启");
                bool isEnable = await ServiceSystem.GetBluetoothIsEnabledAsync();
                AppService.Instance.TraceWriteline("启动蓝牙 Socket 前，检查蓝牙是否开启，结果：" + isEnable);
                LogHelper.Info("启动蓝牙 Socket 前，检查蓝牙是否开启，结果：" + isEnable);
                if (isEnable)
                {
                    await Task.Delay(2000);
                    btIsEnableTs.SetResult(true);
                    AppService.Instance.TraceWriteline("蓝牙开启，结果：" + isEnable);
                    LogHelper.Info("蓝牙开启，结果：" + isEnable);
                    break;
                }
                else
                {
                    await Task.Delay(1000);
                }
            }
		}
	}
}
