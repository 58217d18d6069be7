using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Model;
using ValvaTo.Model.Capture;
using ValvaTo.Model.Cast.Request;
using ValvaTo.Model.Cast.Response;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CastDesktopEvent;
using ValvaTo.Services;

namespace ValvaTo
{
    /// <summary>
    /// Casting this PC to a TV: connecting by the TV's projection code, starting and stopping the
    /// cast, and leaving the TV.
    /// </summary>
    public partial class MainViewModel
    {
        /// <summary>
        /// Connects to the TV that shows the projection code.
        /// </summary>
        public async Task<bool> ConnectByCode(string code)
        {
            try
            {
                var info = await new CastService().GetProjectionDevice(code?.Replace(" ", ""));
                if (info == null || !ushort.TryParse(info.port, out var port))
                {
                    SetTostMsg("投屏码无效，请重新输入", false);
                    return false;
                }
                var tv = new CmdRDeviceInfo
                {
                    connectip = info.ip,
                    TVPort = port,
                    mac = info.deviceMac,
                    name = info.deviceName,
                    // The lookup counts 0 pc, 1 tv, 2 projector, 3 tablet, 4 phone.
                    devicetype = info.deviceType switch
                    {
                        0 => DeviceType.WindowsPC,
                        1 or 2 => DeviceType.TV,
                        3 => DeviceType.AndroidPad,
                        4 => DeviceType.Android,
                        _ => DeviceType.None,
                    },
                };
                using var cts = AppService.Instance.CreateCancellationTokenSource(15000);
                var result = await tv.Connect(info.deviceId ?? info.deviceMac, cts.Token, OnCastCallback, OnCastConnectError, OnTVTransdata, null);
                if (!result.Success)
                {
                    LogHelper.Info($"投屏码连接失败，{result.Code}:{result.Message}");
                    tv.Dispose();
                    SetTostMsg("连接大屏失败，请重试", false);
                    return false;
                }
                SelectItem = tv;
                VisibilityWifiConnect = true;
                WeakReferenceMessenger.Default.Send(new ConnectToDeviceEvent { DeviceType = tv.devicetype });
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"投屏码连接发生异常，Message:{ex.Message},StackTrace:{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Casts this PC's screen and sound to the connected TV.
        /// </summary>
        public async Task<bool> StartCastToTV(CaptureQuality quality)
        {
            var tv = SelectItem;
            if (tv == null || !tv.ConnectByCastService())
            {
                return false;
            }
            bool started = await tv.StartCast(new CastQuality { CaptureQuality = quality });
            if (started)
            {
                tv.IsCasting = true;
                VisibilityCosting = true;
                WeakReferenceMessenger.Default.Send(new BeginCastDesktopEvent { FlowType = CastDesktopFlowType.FlowToTV });
            }
            return started;
        }

        /// <summary>
        /// Stops the cast to the TV, staying connected.
        /// </summary>
        public bool StopCastToTV()
        {
            var tv = SelectItem;
            if (tv == null || !tv.IsCasting)
            {
                return false;
            }
            tv.IsCasting = false;
            VisibilityCosting = false;
            bool stopped = tv.StopCast();
            WeakReferenceMessenger.Default.Send(new StopPCCastEvent { CastDesktopFlowType = CastDesktopFlowType.FlowToTV });
            return stopped;
        }

        /// <summary>
        /// Leaves the TV.
        /// </summary>
        public async Task DisconnectTV()
        {
            var tv = SelectItem;
            if (tv == null)
            {
                return;
            }
            StopCastToTV();
            await tv.Disconnect(tv.mac);
            OnTVGone();
        }

        /// <summary>
        /// The TV's own requests: 25 stops the cast, 1 means the TV closed the connection.
        /// </summary>
        private void OnCastCallback(CastBaseResponse response)
        {
            if (response.cmd == 25)
            {
                OnCastStoppedByTV();
            }
            else if (response.cmd == 1)
            {
                OnTVGone();
            }
        }

        private void OnCastStoppedByTV()
        {
            StopCastToTV();
            WeakReferenceMessenger.Default.Send(new StopCastFromTVEvent());
            WeakReferenceMessenger.Default.Send(new StopCastFromFlowDestEvent(CastDesktopFlowType.FlowToTV));
        }

        /// <summary>
        /// The TV is left or has left: its cast stops and its connection is closed.
        /// </summary>
        private void OnTVGone()
        {
            StopCastToTV();
            SelectItem?.Dispose();
            SelectItem = null;
            OnDeviceExit();
        }

        /// <summary>
        /// The seconds of reconnecting to the TV counted down, 30 to 1.
        /// </summary>
        private void OnCastConnectError(int secondsLeft)
        {
            EventSocketActiveError?.Invoke(this, 31 - secondsLeft);
        }

        /// <summary>
        /// The TV's business messages: it stops the cast or leaves.
        /// </summary>
        private void OnTVTransdata(string json)
        {
            var message = JsonConvert.DeserializeObject<BusinessModel>(json);
            if (message?.bizType == BizType.DeviceDisconnect)
            {
                OnTVGone();
            }
            else if (message?.bizType == BizType.MirrorCast && message.msgType == MsgType.MessageRequest
                && JsonConvert.DeserializeObject<BusinessModel<MirrorCastResponsePayload>>(json).payload?.type == MirrorCastType.StopMirrorCast)
            {
                OnCastStoppedByTV();
            }
        }
    }
}
