/*
 * Runs a Bluetooth LE GATT server on Windows that advertises a service whose UUID is built from an
 * IP, a port and a MAC, and that exchanges data with connected clients. BroadcastWithRetry saves
 * its parameters, calls StartBroadcast and waits for ServiceProvider_AdvertisementStatusChanged to
 * complete the shared broadcastResult source. Writes to the communication characteristic are
 * passed to OnBleDataReceived. Replies are serialized to JSON and split into 20-byte notifications
 * by SdkSendBleCommData. SendIbeancom stops the GATT advertisement, publishes a manufacturer-data
 * beacon for 35 s, then restarts the GATT advertisement with the saved parameters.
 */
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Helper.Utils;
using ValvaTo.Model.BluetoothSocket;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;
using Windows.Storage.Streams;
using Ip = System.Net.IPAddress;
using Buffer = System.Buffer;
using System.Runtime.InteropServices.WindowsRuntime;

namespace ValvaTo.Services;

/// <summary>
/// Holds at most one GATT provider at a time; each StartBroadcast call tears down the earlier one
/// before creating its own.
/// </summary>
public class BluetoothBroadcastService
{
    
    /// <summary>
    /// Current provider; StartBroadcast replaces it, StopBroadcast stops it, and the
    /// characteristics below belong to it.
    /// </summary>
    GattServiceProvider? serviceProvider = null;
    GattLocalCharacteristic? operatorCharacteristic = null;
    /// <summary>
    /// The communication characteristic; SendBleCommonData pushes notifications through it.
    /// </summary>
    GattLocalCharacteristic? commonCharacteristic = null;
    /// <summary>
    /// Set to true by the status handler when advertising reaches Started; BroadcastWithRetry
    /// creates it and replaces it after each timed-out attempt.
    /// </summary>
    TaskCompletionSource<bool> broadcastResult;
    /// <summary>
    /// Holds the advertised ID as 32 hex digits, the form the Guid constructor parses below.
    /// </summary>
    private string broadcastHexString="";

    /// <summary>
    /// Called without a null check, so it must be assigned before any client writes to the
    /// communication characteristic.
    /// </summary>
    public Action<byte[]> OnBleDataReceived;

    /// <summary>
    /// These saved arguments let SendIbeancom restart the same GATT advertisement once its beacon
    /// period ends.
    /// </summary>
    int _apStarted;
    string _ip;
    ushort _port;
    string _mac;
    int _sdkVersion;
    bool _peripheralRole;
    int _mode;
    
    /// <summary>
    /// Makes up to three attempts, each lasting at most 2 s, and returns true as soon as the status
    /// handler reports Started.
    /// </summary>
    public async Task<bool> BroadcastWithRetry(int apStarted, string ip, ushort port, string mac, int sdkVersion, bool peripheralRole, int mode = 0, int tryTimes = 3)
    {
        _apStarted = apStarted;
        _ip = ip;
        _port = port;
        _mac = mac;
        _sdkVersion = sdkVersion;
        _peripheralRole = peripheralRole;
        _mode = mode;

        // A fresh source before the first attempt ensures that a result from an earlier call does
        // not count.
        broadcastResult = new TaskCompletionSource<bool>();

        for (int i = 0; i < 3; i++)
        {
            LogHelper.Info($"蓝牙第{i}次广播");
            // StartBroadcast is not awaited, so the 2 s window covers provider creation,
            // characteristic setup and the Started event together.
            StartBroadcast(apStarted, ip, port, mac, sdkVersion, peripheralRole, mode); // 触发广播
            var timeout = Task.Delay(2000);
            var finished = await Task.WhenAny(broadcastResult.Task, timeout);
            // The source is only completed with true inside this window, so a win for its task
            // means advertising started.
            if (finished == broadcastResult.Task)
            {
                LogHelper.Info("广播成功");
                return true;
            }
            LogHelper.Info("蓝牙广播超时");
            // The timed-out source is closed with false and replaced, so a Started event that
            // arrives later completes the next attempt's source instead.
            broadcastResult.TrySetResult(false);
            broadcastResult = new TaskCompletionSource<bool>();
        }
        LogHelper.Info("蓝牙广播3次后，广播失败");
        return false;
    }

    /// <summary>
    /// Every exception is logged and swallowed here, so callers learn the outcome only through the
    /// advertisement status event.
    /// </summary>
    public async Task StartBroadcast(int apStarted, string ip, ushort port, string mac, int sdkVersion, bool peripheralRole, int mode = 0)
    {
        try
        {
            var guid = "A6CC"; // GUID
            byte baseNumber = 0;
            baseNumber = Utility.WriteLowFourBits(baseNumber, 5);
            // Both separator styles are removed, so "AA-BB-CC-DD-EE-FF" and "AA:BB:CC:DD:EE:FF"
            // both become "AABBCCDDEEFF".
            mac = mac.Replace("-", "").Replace(":", "");
            AppService.Instance.TraceWriteline($"蓝牙广播,IP:{ip},端口：{port}");
            byte[] bleId = Utility.GetBleUUID(guid, ip, port, mac, baseNumber);

            // BitConverter.ToString produces text like "0A-1B-…", and removing the dashes leaves
            // bare hex; bleId must be 16 bytes or the Guid constructor throws, and the outer catch
            // logs that failure.
            broadcastHexString = BitConverter.ToString(bleId).Replace("-", "");

            // 生成 UUID
            Guid advertisementUUID = new Guid(broadcastHexString);

            // The previous provider stops advertising and loses its StatusChanged handler before
            // its reference is dropped.
            if (serviceProvider != null)
            {
                try
                {
                    AppService.Instance.TraceWriteline($"蓝牙停止广播");

                    // The handler is detached before stopping, so status changes from the old
                    // provider do not reach the shared handler or OnBroadcastSucceed.
                    serviceProvider.AdvertisementStatusChanged -= ServiceProvider_AdvertisementStatusChanged;
                    if (serviceProvider.AdvertisementStatus == GattServiceProviderAdvertisementStatus.Started)
                    {
                        serviceProvider.StopAdvertising();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Info("停止广播发生异常", ex);

                }
                finally
                {
                    // Cleared in finally, so a failed stop still drops the old provider; the null
                    // check below then depends only on the new creation result.
                    serviceProvider = null;

                }
            }

            var createGattResult = await GattServiceProvider.CreateAsync(advertisementUUID);

            if (createGattResult.Error == BluetoothError.Success)
            {
                serviceProvider = createGattResult.ServiceProvider;
            }

            // serviceProvider was cleared above, so it is null here whenever creation returned an
            // error.
            if (serviceProvider == null)
            {
                LogHelper.Info($"蓝牙广播失败，Message:{createGattResult.Error.ToString()}");
                return;
            }


            // The two formats match except for the description value, 0xDDE0 for the operator
            // characteristic and 0xDDE1 for the communication one.
            GattPresentationFormat operatorFormat = GattPresentationFormat.FromParts(
                   GattPresentationFormatTypes.UInt32,
                   0,
                   0x2700,
                   System.Convert.ToByte(NamespaceId.BluetoothSigAssignedNumber),
                   0xDDE0);

            GattPresentationFormat commFormat = GattPresentationFormat.FromParts(
        GattPresentationFormatTypes.UInt32,
        0,
        0x2700,
        System.Convert.ToByte(NamespaceId.BluetoothSigAssignedNumber),
        0xDDE1);

            // Reads on this characteristic require an authenticated link; its read handler answers
            // with a fixed four-byte value.
            GattLocalCharacteristicParameters operatorParameters = new GattLocalCharacteristicParameters
            {
                CharacteristicProperties =
                                           GattCharacteristicProperties.Read | GattCharacteristicProperties.Write,
                ReadProtectionLevel =
                                           GattProtectionLevel.AuthenticationRequired,
                UserDescription = "SML D"
            };

            // Clients write to this characteristic without protection, and Notify lets
            // SendBleCommonData push data back to subscribers.
            GattLocalCharacteristicParameters commParameters = new GattLocalCharacteristicParameters
            {
                CharacteristicProperties =
                                           GattCharacteristicProperties.Write | GattCharacteristicProperties.Notify,
                WriteProtectionLevel =
                                           GattProtectionLevel.Plain,
                UserDescription = "SML CommCharacteristic"
            };

            operatorParameters.PresentationFormats.Add(operatorFormat);
            commParameters.PresentationFormats.Add(commFormat);

            var createOperGattResult = await serviceProvider.Service.CreateCharacteristicAsync(Guid.Parse("C0F9ED4E-B55C-42F2-BC68-CD0053B1B807"), operatorParameters);

            if (createOperGattResult.Error == BluetoothError.Success)
            {
                operatorCharacteristic = createOperGattResult.Characteristic;
            }

            // Handlers are attached to the newly created characteristics; the old ones belonged to
            // the provider dropped above.
            operatorCharacteristic.ReadRequested += OperatorCharacteristic_ReadRequested; ;
            operatorCharacteristic.WriteRequested += OperatorCharacteristic_WriteRequested;

            var createCommGattResult = await serviceProvider.Service.CreateCharacteristicAsync(Guid.Parse("BEDA5D14-6723-48C0-AE4A-AE3CAC92712A"), commParameters);

            if (createCommGattResult.Error == BluetoothError.Success)
            {
                AppService.Instance.TraceWriteline("添加 Ble 通信的特征 BEDA5D14-6723-48C0-AE4A-AE3CAC92712A");
                commonCharacteristic = createCommGattResult.Characteristic;
            }

            commonCharacteristic.ReadRequested += CommonCharacteristic_ReadRequested; ;
            commonCharacteristic.WriteRequested += CommonCharacteristic_WriteRequested;

            // A connectable advertisement is requested only when peripheralRole is true; the
            // service is always discoverable.
            GattServiceProviderAdvertisingParameters advParameters = new GattServiceProviderAdvertisingParameters
            {
                IsConnectable = peripheralRole,
                IsDiscoverable = true
            };

            // The handler is attached before StartAdvertising so the Started status cannot fire
            // unobserved.
            serviceProvider.AdvertisementStatusChanged += ServiceProvider_AdvertisementStatusChanged;
            serviceProvider.StartAdvertising(advParameters);
        }
        catch (Exception exp)
        {
            LogHelper.Info($"蓝牙广播失败,Message:{exp.Message},Stacktrace:{exp.StackTrace}");
        }
    }

    /// <summary>
    /// The deferral keeps the write request pending while GetRequestAsync completes; the payload is
    /// copied into a byte array for OnBleDataReceived.
    /// </summary>
    private async void CommonCharacteristic_WriteRequested(GattLocalCharacteristic sender, GattWriteRequestedEventArgs args)
    {
        AppService.Instance.TraceWriteline("接收到 Ble 数据CommonCharacteristic_WriteRequested");
        using var deferral = args.GetDeferral();
        var request = await args.GetRequestAsync();

        if (request != null)
        {
            var dataReader = DataReader.FromBuffer(request.Value);
            dataReader.ByteOrder = (ByteOrder.LittleEndian);
            var length = request.Value.Length;
            // DetachBuffer hands back the request's buffer, and ToArray from the WindowsRuntime
            // extensions copies its bytes.
            var receivedData = dataReader.DetachBuffer();
            AppService.Instance.TraceWriteline("接收到 Ble 数据");
            OnBleDataReceived.Invoke(receivedData.ToArray());
        }
    }

    private void CommonCharacteristic_ReadRequested(GattLocalCharacteristic sender, GattReadRequestedEventArgs args)
    {
    }

    /// <summary>
    /// Only stops advertising; the provider stays referenced until the next StartBroadcast replaces
    /// it.
    /// </summary>
    public void StopBroadcast()
    {
        if (serviceProvider != null)
        {
            serviceProvider.StopAdvertising();
        }
    }

    private void OperatorCharacteristic_WriteRequested(GattLocalCharacteristic sender, GattWriteRequestedEventArgs args)
    {
    }

    /// <summary>
    /// Responds with 9527 written little-endian as four bytes: 0x37, 0x25, 0x00, 0x00.
    /// </summary>
    private async void OperatorCharacteristic_ReadRequested(GattLocalCharacteristic sender, GattReadRequestedEventArgs args)
    {
        using var deferral = args.GetDeferral();
        var request = await args.GetRequestAsync();

        if (request != null)
        {
            var writer = new DataWriter();
            writer.ByteOrder = ByteOrder.LittleEndian;
            writer.WriteInt32(9527);
            request.RespondWithValue(writer.DetachBuffer());
        }
    }


    /// <summary>
    /// Started and Stopped are forwarded; any other status is only logged.
    /// </summary>
    private void ServiceProvider_AdvertisementStatusChanged(GattServiceProvider sender, GattServiceProviderAdvertisementStatusChangedEventArgs args)
    {
        AppService.Instance.TraceWriteline("蓝牙广播状态变化" + args.Status.ToString());
        LogHelper.Info("蓝牙广播结果" + args.Status.ToString());
        if (args.Status == GattServiceProviderAdvertisementStatus.Started)
        {
            // TrySetResult leaves the source unchanged if a repeated Started event or a timeout
            // has already completed it.
            broadcastResult.TrySetResult(true); // 标记广播成功
            OnBroadcastSucceed?.Invoke(true);
        }
        else if (args.Status == GattServiceProviderAdvertisementStatus.Stopped)
        {
            AppService.Instance.TraceWriteline("蓝牙广播停止");
            OnBroadcastSucceed?.Invoke(false);
        }
    }

    /// <summary>
    /// Sends the bytes unchanged as one notification to the clients subscribed to the communication
    /// characteristic.
    /// </summary>
    public async Task SendBleCommonData(int cmd, byte[] data)
    {
        using var dw = new DataWriter();
        dw.WriteBytes(data);
        await commonCharacteristic?.NotifyValueAsync(dw.DetachBuffer());
        return;
    }

    /// <summary>
    /// Splits the UTF-8 JSON reply into packets of at most 20 bytes. Example with 40 bytes: packet
    /// 0 carries 11 bytes (index becomes 11); packet 1 carries 15 because 26 &lt; 40; packet 2 is
    /// last because 41 is not &lt; 40, and it carries 14 bytes in a 19-byte packet. Always returns
    /// 0.
    /// </summary>
    public async Task<int> SdkSendBleCommData(BleResponse response)
    {
        string json = JsonHelper.JsonSerializerObject(response);
        byte[] data = Encoding.UTF8.GetBytes(json);
        LogHelper.Info("发送Ble 响应消息" + json);
        AppService.Instance.TraceWriteline("发送Ble 响应消息" + json);
        byte[] dataLengthPack = BitConverter.GetBytes(data.Length);

        ushort packIndex = 0;
        int dataSendIndex = 0;
        while (true)
        {
            //数据切分为多个 20 字节
            // 第一个 20 字节发送的数据格式为：包头（1 字节 0x66）+包序号（2 字节小端对齐）+真实数据总长度（4 字节小端对齐）+ 本包的数据长度（2 字节小端对齐）+真实数据（11 字节）。
            // 第二个及后续的 20 字节发送的数据格式：包头（1 字节 0x66）+包序号（2 字节小端对齐）+本包的数据长度（2 字节小端对齐）+真实数据（15 字节）。
            // 如果最后剩下的真实数据加上包序号、数据长度后超过 20 字节，则最后一包取两个包发送，第一、二个包发送的数据字节数分布参考以上两种类型包的发送。

            if (packIndex == 0)
            {
                // BitConverter uses host byte order, which is little-endian on Windows hardware
                // and matches the layout described above.
                byte[] trueDataLength = GetIntByteArray(data.Length);
                byte[] finalPack = new byte[20];
                byte[] indexByte = GetUShortBytesArrar(packIndex);
                byte[] packDataLengthByte = GetUShortBytesArrar(11);
                // First-packet layout: header at 0, index at 1–2, total length at 3–6, chunk
                // length at 7–8, data at 9–19.
                finalPack[0] = CMD.BLE;
                Array.Copy(indexByte, 0, finalPack, 1, 2);
                Array.Copy(trueDataLength, 0, finalPack, 3, trueDataLength.Length);
                Array.Copy(packDataLengthByte, 0, finalPack, 7, 2);
                // Eleven bytes are copied unconditionally, so the JSON must be at least 11 bytes
                // long; with exactly 11, the next pass sends a 5-byte packet whose length field is
                // 0.
                Array.Copy(data, dataSendIndex, finalPack, 9, 11);
                await this.SendBleCommonData(response.cmd, finalPack);
                dataSendIndex += 11;
                // The 50 ms pause blocks the calling thread rather than yielding, and it follows
                // every packet except the last.
                System.Threading.Thread.Sleep(50);
            }
            else
            {
                // The strict comparison sends a remainder of exactly 15 bytes through the final
                // branch, which yields a full 20-byte last packet.
                if (dataSendIndex + 15 < data.Length)
                {
                    byte[] indexByte = GetUShortBytesArrar(packIndex);
                    byte[] packDataLengthByte = GetUShortBytesArrar(15);
                    byte[] finalPack = new byte[20];
                    finalPack[0] = CMD.BLE;
                    Array.Copy(indexByte, 0, finalPack, 1, 2);
                    Array.Copy(packDataLengthByte, 0, finalPack, 3, 2);
                    Array.Copy(data, dataSendIndex, finalPack, 5, 15);
                    dataSendIndex += 15;
                    await this.SendBleCommonData(response.cmd, finalPack);
                    System.Threading.Thread.Sleep(50);
                }
                else
                {
                    byte[] indexByte = GetUShortBytesArrar(packIndex);
                    // The remainder here is between 0 and 15, so it fits the ushort length field.
                    ushort packetLength = System.Convert.ToUInt16(data.Length - dataSendIndex);
                    byte[] packDataLengthByte = GetUShortBytesArrar(packetLength);
                    // The final packet is sized to its data, 5 header bytes plus the remainder,
                    // rather than padded to 20.
                    byte[] finalPack = new byte[5 + data.Length - dataSendIndex];
                    finalPack[0] = CMD.BLE;
                    Array.Copy(indexByte, 0, finalPack, 1, 2);
                    Array.Copy(packDataLengthByte, 0, finalPack, 3, 2);
                    Array.Copy(data, dataSendIndex, finalPack, 5, packetLength);
                    await this.SendBleCommonData(response.cmd, finalPack);
                    break;
                }
            }
            packIndex++;
        }

        return 0;
    }

    private byte[] GetIntByteArray(int num)
    {
        return BitConverter.GetBytes(num);
    }

    private byte[] GetUShortBytesArrar(ushort num)
    {
        return BitConverter.GetBytes(num);
    }


    /// <summary>
    /// Advanced before each beacon, so it runs 1, 2, … 10, 0, 1, …; the value fits the high nibble
    /// that CombineNibbles builds.
    /// </summary>
    private int ibeacon = 0;

    /// <summary>
    /// Stops the GATT advertisement, waits 3 s, publishes a 23-byte manufacturer payload, then
    /// after 35 s stops the publisher and restarts normal advertising.
    /// </summary>
    public async Task SendIbeancom(string keyIndex, string localMac, Action sendIbeaconFinish, CancellationToken token = default)
    {
        try
        {

            ibeacon++;

            if (ibeacon > 10)
            {
                ibeacon = 0;
            }

            this.StopBroadcast();
            await Task.Delay(3000)!;

            // The parse result is ignored, so a keyIndex that is not an unsigned number leaves
            // index at 0 and the MAC is derived from 0.
            ulong.TryParse(keyIndex, out var index);
            string remoteMac = BluetoothMacConverter.ConvertToMacAddress(index,MacSeparator.Colon);

            byte[] remoteMacBytes = BluetoothMacConverter.MacAddressToByteArray(remoteMac);

            byte[] theVector = BluetoothMacConverter.MacAddressToByteArray(localMac.Replace(":", ""));

            byte[] indexAndHalfMac = CombineNibbles(localMac, this.ibeacon);

            // 广播起来
            BluetoothLEAdvertisementPublisher publisher = new BluetoothLEAdvertisementPublisher();
            using (DataWriter dataWriter = new DataWriter())
            {
                BluetoothLEManufacturerData manufacturerData = new BluetoothLEManufacturerData();

                manufacturerData.CompanyId = 0x004C;

                // The prefix has 18 bytes; bytes 12–17 are overwritten with the remote MAC, and
                // the 4 packed bytes and a trailing 0xA2 follow it.
                byte[] iphone = new byte[] { 0x02, 0x15, 0xe4, 0xc8, 0xa4, 0xfc, 0xf6, 0x8b, 0x47, //16字节uuid前9位
          0x0d,0x95,0x9f,0x29,0x38,0x2a,0xf7,0x2c,0xe7} ;//16字节uuid后面7位补全

                // remoteMacBytes must hold at least 6 bytes or BlockCopy throws, and the catch
                // below logs the error.
                Buffer.BlockCopy(remoteMacBytes, 0, iphone, 12, 6);

                dataWriter.WriteBytes(iphone);
                dataWriter.WriteBytes(indexAndHalfMac);
                dataWriter.WriteByte(0xA2);

                manufacturerData.Data = dataWriter.DetachBuffer();
                publisher.Advertisement.ManufacturerData.Add(manufacturerData);
                // The publisher's status changes are only logged; nothing waits for the beacon to
                // start.
                publisher.StatusChanged += Publisher_StatusChanged;

                publisher.Start();
            }

            LogHelper.Info("等待启动广播");

            // After 35 s the normal advertisement is restarted with the parameters saved by the
            // last BroadcastWithRetry. If the token is cancelled, the continuation still runs,
            // because ContinueWith runs for canceled antecedents by default. The beacon publisher
            // created here is stopped first.
            await Task.Delay(35000,token).ContinueWith(t=> 
            {
                publisher.Stop();
                // The Task from BroadcastWithRetry is discarded, so its success or failure appears
                // only in the log.
                BroadcastWithRetry(_apStarted, _ip, _port, _mac, _sdkVersion, _peripheralRole, _mode,3);
            });
        }
        catch (Exception exp)
        {
            LogHelper.Info("发送 ibeacon 发生异常", exp);
        }
    }

    /// <summary>
    /// Example: "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF", and Substring(5, 7) gives "CDDEEFF";
    /// with serialNumber 3 the result is 0x3C, 0xDD, 0xEE, 0xFF.
    /// </summary>
    public byte[] CombineNibbles(string macAddress, int serialNumber)
    {

        // Only colons are stripped, so the string must reduce to 12 hex digits for these offsets
        // to land on the last seven digits.
        string hexMacWithoutHyphens = macAddress.Replace(":", "").Substring(5, 7);

        // 将6位，7位，8位，9位，10位，11位，12位转换为字节数组
        byte[] extractedNibbles = new byte[7];
        for (int i = 0; i < 7; i++)
        {
            extractedNibbles[i] = System.Convert.ToByte(hexMacWithoutHyphens.Substring(i, 1), 16);
        }

        //// 将11位索引和11位mac转成字节数组，放到最后四位字节
        byte[] byteArray = new byte[4];

        // serialNumber fills the high nibble; values above 15 would lose bits in the byte cast,
        // and the counter stays within 0–10.
        byteArray[0] = (byte)((serialNumber << 4) | extractedNibbles[0]);
        byteArray[1] = (byte)((extractedNibbles[1] << 4) | extractedNibbles[2]);
        byteArray[2] = (byte)((extractedNibbles[3] << 4) | extractedNibbles[4]);
        byteArray[3] = (byte)((extractedNibbles[5] << 4) | extractedNibbles[6]);

        return byteArray;
    }

    public void CancelConnect()
    {
        this.cancelConnect = true;
    }

    private void Publisher_StatusChanged(BluetoothLEAdvertisementPublisher sender, BluetoothLEAdvertisementPublisherStatusChangedEventArgs args)
    {
        LogHelper.Info("Beacon change" + args.Status.ToString());
    }

    private bool cancelConnect = false;

    /// <summary>
    /// 生成 ibeancom
    /// </summary>
    /// <param name="byteArray"></param>
    /// <param name="len"></param>
    /// <param name="remoteMac"></param>
    public void Convert(byte[] byteArray, int len, byte[] remoteMac)
    {
        List<byte> list = new List<byte>();
        // len must not exceed byteArray.Length, or indexing throws.
        for (int i = 0; i < len; i++)
        {
            list.Add(byteArray[i]);
        }

        byte[] iphone = new byte[] { 0x02, 0x15, 0xe4, 0xc8, 0xa4, 0xfc, 0xf6, 0x8b, 0x47, //16字节uuid前9位
                                        0x0d,0x95,0x9f,0x29,0x38,0x2a,0xf7,0x2c,0xe7} ;//16字节uuid后面7位补全
        // Only the first 6 bytes of remoteMac are used; a shorter array makes the method throw
        // ArgumentException.
        if (remoteMac.Length >= 6)
        {
            Buffer.BlockCopy(remoteMac, 0, iphone, 12, 6);
        }
        else
        {
            throw new ArgumentException("remoteMac 长度不足6字节");
        }
    }

    /// <summary>
    /// Receives true when advertising starts and false when it stops; a null value is skipped.
    /// </summary>
    public Action<bool>? OnBroadcastSucceed = null;
}
