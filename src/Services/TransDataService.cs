/*
 * Builds the BusinessModel messages the PC sends to a phone. The requests cover mirror cast start
 * and stop, disconnect and enabling control. The responses cover allowing control, traffic monitor
 * begin and end, and device state check. Two generic factories fill the shared header fields; each
 * Make method then assigns its own payload. Request builders take the target device id and draw a
 * new task id from Utility.GuidTo16String. Of the responses, the allow-control and device-check
 * builders echo a given taskId while the traffic monitor ones generate a new one. The mirror,
 * disconnect and control builders catch exceptions and return null, so callers must check for
 * null. The traffic and device-check builders let exceptions propagate.
 */
using ValvaTo.Helper;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using ValvaTo.Model.Cast;
using ValvaTo.Model.Cast.Request;
using ValvaTo.Model.Cast.Request.CastControl;
using ValvaTo.Model.Cast.Response;
using ValvaTo.Models;
using System;
using System.Collections.Generic;
using static ValvaTo.Helper.WindowsAPIHelper;

namespace ValvaTo.Services
{
    /// <summary>
    /// 透传数据构造辅助方法
    /// </summary>
    public class TransDataService
    {
        /// <summary>
        /// Every member is static, and the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private TransDataService() { }
        /// <summary>
        /// PC向手机发送的响应构建方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="taskId"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public static BusinessModel<T> CreateBusinessResponse<T>(BizType bizType, string taskId, int status = 0, string desc = "success") where T : BusinessResponseBasePayload
        {
            var model = new BusinessModel<T>();
            model.bizType = bizType;
            model.msgType = MsgType.MessageResponse;
            model.devType = BusinessModelDevType.PC;
            model.devId = AppService.Instance.GetDeviceId();
            model.devMac = ComputerHelper.BlueToothMac;
            model.devName = AppService.Instance.GetDeviceName();
            model.devOS = BusinessDeviceOS.Windows;
            model.devModel = ComputerHelper.GetComputerName();
            model.devManufactor = ComputerHelper.GetSystemManufacturer();
            model.verCode = AppService.Instance.GetVersionCode();
            model.taskId = taskId;
            return model;
        }
        /// <summary>
        /// PC向手机发送的请求构建方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bizType"></param>
        /// <param name="devId"></param>
        /// <returns></returns>
        public static BusinessModel<T> CreateBusinessRequest<T>(BizType bizType, string devId, string taskId)
        {
            var model = new BusinessModel<T>();
            model.bizType = bizType;
            model.msgType = MsgType.MessageRequest;
            model.devType = BusinessModelDevType.PC;
            model.devId = devId;
            model.devMac = ComputerHelper.BlueToothMac;
            model.devName = AppService.Instance.GetDeviceName();
            model.devOS = BusinessDeviceOS.Windows;
            model.devModel = ComputerHelper.GetComputerName();
            model.devManufactor = ComputerHelper.GetSystemManufacturer();
            model.verCode = AppService.Instance.GetVersionCode();
            model.taskId = taskId;
            return model;
        }
        /// <summary>
        /// 唤起手机投屏的透传数据
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public static BusinessModel<MirrorCastRequestPayload> MakeStartMirrorByTransData(string deviceId)
        {
            try
            {
                var taskId = Utility.GuidTo16String();
                // The tuple is deconstructed as (width, height); any exception from this query or
                // the model setup lands in the catch and yields null.
                var (width, height) = WindowsAPIHelper.GetActualPyhical();

                var model = CreateBusinessRequest<MirrorCastRequestPayload>(BizType.MirrorCast, deviceId ,taskId);
                model.payload = new MirrorCastRequestPayload();
                model.payload.type = MirrorCastType.CallMirrorCast;
                model.payload.screenWidth = width;
                model.payload.screenHeight = height;
                return model;
            }
            catch (Exception exp)
            {
                LogHelper.Error($"唤起投屏，发送透传数据发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return null;
            }
        }


        /// <summary>
        /// 唤起手机投屏的透传数据
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public static BusinessModel<MirrorCastRequestPayload> MakeStartTVCastByTransData(string deviceId,CaptureInfo info)
        {
            try
            {
                var taskId = Utility.GuidTo16String();
                var (width, height) = WindowsAPIHelper.GetActualPyhical();

                var model = CreateBusinessRequest<MirrorCastRequestPayload>(BizType.MirrorCast, deviceId, taskId);
                model.payload = new MirrorCastRequestPayload();
                model.payload.screenWidth = width;
                model.payload.screenHeight = height;
                model.payload.type = MirrorCastType.StartMirrorCast;
                model.payload.videoCaptureMode = VideoCaptureMode.App;
                // Bitrate is the capture pixel count: a 1920×1080 capture gives 2,073,600.
                // videoSize takes the screen width, not the capture width.
                model.payload.videoConfig = new VideoConfig()
                {
                    videoCodec = VideoCodec.H264,
                    videoSize = width,
                    videoFps = info.framerate,
                    bitrate = info.width * info.height, // 码率
                    encodeWidth = info.width,
                    encodeHeight = info.height
                };

                model.payload.audioCaptureMode = AudioCaptureMode.App;
                // Audio is fixed at stereo Opus, 48000 Hz; bitrate and bitDepth are sent as 0.
                model.payload.audioConfig = new AudioConfig()
                {
                    audioCodec = AudioCodec.Opus,
                    ChannelCount = 2,
                    sampleRate = 48000,
                    bitrate = 0,
                    bitDepth = 0
                };

                return model;
            }
            catch (Exception exp)
            {
                LogHelper.Error($"唤起投屏，发送透传数据发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return null;
            }
        }
        /// <summary>
        /// 停止投屏透传数据
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public static BusinessModel<MirrorCastRequestPayload> MakeStopMirrorByTransData(string deviceId)
        {
            try
            {
                var taskId = Utility.GuidTo16String();

                var model = CreateBusinessRequest<MirrorCastRequestPayload>(BizType.MirrorCast, deviceId, taskId);
                model.payload = new MirrorCastRequestPayload();
                model.payload.type = MirrorCastType.StopMirrorCast;
                return model;
            }
            catch (Exception exp)
            {
                LogHelper.Error($"停止投屏，MakeStopMirrorByTransData 发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return null;
            }
        }

        /// <summary>
        /// Builds a DeviceDisconnect request, always with reason Disconnect, under a new task id.
        /// </summary>
        public static BusinessModel<DeviceDisconnectRequestPayload> MakeDisconnectByTransData(string deviceId)
        {
            try
            {
                var taskId = Utility.GuidTo16String();
                var model = CreateBusinessRequest<DeviceDisconnectRequestPayload>(BizType.DeviceDisconnect, deviceId, taskId);
                model.payload = new DeviceDisconnectRequestPayload();
                model.payload.disconnectReason = DisconnectReason.Disconnect;
                return model;
            }
            catch (Exception exp)
            {
                LogHelper.Error($"断开连接，MakeDisconnectByTransData 发生异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return null;
            }
        }


        /// <summary>
        /// Like the TV cast builder, but the video config is derived from the screen itself: fixed
        /// 30 fps, encode size equal to the screen size, and bitrate equal to the screen's pixel
        /// count, so 2560×1440 gives 3,686,400. No audio config or capture modes are set.
        /// </summary>
        public static BusinessModel<MirrorCastRequestPayload> MakeStartCallMirrorByTransData(string deviceId)
        {
            try
            {
                var taskId = Utility.GuidTo16String();
                var model = CreateBusinessRequest<MirrorCastRequestPayload>(BizType.MirrorCast, deviceId, taskId);
                model.payload = new MirrorCastRequestPayload();
                var (width, height) = WindowsAPIHelper.GetActualPyhical();
                model.payload.screenWidth = width;
                model.payload.screenHeight = height;

                model.payload.videoConfig = new VideoConfig();
                model.payload.videoConfig.videoCodec = VideoCodec.H264;
                model.payload.videoConfig.videoSize = width;
                model.payload.videoConfig.videoFps = 30;
                model.payload.videoConfig.bitrate = width*height;
                model.payload.videoConfig.encodeWidth = width;
                model.payload.videoConfig.encodeHeight = height;
                model.payload.type = MirrorCastType.StartMirrorCast;
                
                return model;
            }
            catch (Exception exp)
            {
                // Unlike the other builders, this catch returns null without writing a log entry.
                return null;
            }
        }

        /// <summary>
        /// 收到开启控制请求后，发出的响应体
        /// </summary>
        /// <returns></returns>
        public static BusinessModel<AllowControlResultPlayload> MakeSmartAllowControlResult(string taskId)
        {
            try
            {
                
                var model = CreateBusinessResponse<AllowControlResultPlayload>(BizType.CastStatusControl, taskId);
                model.payload = new AllowControlResultPlayload();
                model.payload.parameterType = CastStatusControlType.OEcast_allow_control_result;
                model.payload.controlMode = OECastControlMode.System;
                model.payload.controlResult = ControlResult.Allow;

                return model;
            }
            catch (Exception exp)
            {
                LogHelper.Error($"构造反控响应异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return null;
            }
        }


        /// <summary>
        /// 构造开启控制的请求体
        /// </summary>
        /// <returns></returns>
        public static BusinessModel<EnableControlPayload> MakeEnableControlRequest(string deviceId)
        {
            try
            {
                var taskId = Utility.GuidTo16String();

                var model = CreateBusinessRequest<EnableControlPayload>(BizType.CastStatusControl, deviceId, taskId);
                model.payload = new EnableControlPayload();
                model.payload.controlMode = OECastControlMode.System;
                model.payload.parameterType = CastStatusControlType.OECast_enable_control;
                return model;
            }
            catch (Exception exp)
            {
                LogHelper.Error($"构造开启反控请求异常，Message:{exp.Message},Stacktrace:{exp.StackTrace}");
                return null;
            }
        }
        /// <summary>
        /// 收到开始流量检测请求后，发出的响应体
        /// </summary>
        public static BusinessModel<TrafficMonitorResPayload> MakeStartTrafficMonitorResponse()
        {
            var model = CreateBusinessResponse<TrafficMonitorResPayload>(BizType.TrafficMonitor, Utility.GuidTo16String());
            model.payload = new TrafficMonitorResPayload()
            {
                flag = TrafficMonitorActionType.Begin
            };
            return model;
        }

        /// <summary>
        /// Both times are converted with Utility.ConvertToUnixTimestamp, and totalDataSize goes
        /// into the totalPackage field. The flag End marks this as the closing message of a traffic
        /// run.
        /// </summary>
        public static BusinessModel<TrafficMonitorResPayload> MakeStopTrafficMonitorResponse(DateTime startDatetime, DateTime stopDateTime, long totalDataSize, double mbps)
        {
            var model = CreateBusinessResponse<TrafficMonitorResPayload>(BizType.TrafficMonitor, Utility.GuidTo16String());
            model.payload = new TrafficMonitorResPayload();
            model.payload.startTimestamp = Utility.ConvertToUnixTimestamp(startDatetime);
            model.payload.stopTimestamp = Utility.ConvertToUnixTimestamp(stopDateTime);
            model.payload.totalPackage = totalDataSize;
            model.payload.flag = TrafficMonitorActionType.End;
            model.payload.MBps = mbps;
            return model;
        }
        /// <summary>
        /// Status is always Success. The BLE state maps as follows: 1 gives Open with HID
        /// supported, 2 gives Close with HID not supported, and any other value gives NotSupport.
        /// A2DP support and system permission are fixed values.
        /// </summary>
        public static BusinessModel<DeviceStateCheckResponsePayload> MakeDeviceCheckResponse(string taskId, string devIp,bool btLESupported,bool btRoleSupported,ushort trafficMonitorPort)
        {
            var model = CreateBusinessResponse<DeviceStateCheckResponsePayload>(BizType.DeviceStateCheck, taskId);
            model.payload = new DeviceStateCheckResponsePayload();
            model.payload.status = BusinessStatus.Success;
            model.payload.desc = "success";
            int bleState = FreelinkService.Instance.GetIsBleSurpport();
            // HID defaults to NotSupport here, and only the bleState 1 branch raises it to
            // Support.
            model.payload.hidStatus = BusinessHidStatus.NotSupport;
            if (bleState==1)
            {
                model.payload.bleStatus = BusinessBleStatus.Open;
                model.payload.hidStatus = BusinessHidStatus.Support;
            }else if (bleState==2)
            {
                model.payload.bleStatus = BusinessBleStatus.Close;
            }
            else
            {
                model.payload.bleStatus = BusinessBleStatus.NotSupport;
            }
            model.payload.a2dpStatus = BusinessA2dpStatus.Support;
            model.payload.isSysPermission = BusinessSystemPermisssion.Yes;
            // Port order is fixed: file transfer data port, then control port, then the traffic
            // monitor port passed in by the caller.
            model.payload.bizPorts = new List<int> { FileTransferViewModel.Instance.DataPort, FileTransferViewModel.Instance.ControlPort, trafficMonitorPort };

            model.payload.devIp = devIp;
            // The bools are sent as integers: true becomes 1 and false becomes 0.
            model.payload.isLowEnergySupported = btLESupported ? 1 : 0;
            model.payload.isPeripheralRoleSupported = btRoleSupported ? 1 : 0;
            model.payload.trafficMonitor = TrafficMonitorSupport.Yes;
            return model;
        }
    }
}
