using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using ValvaTo.Model.Capture;
using ValvaTo.Model.EventHandles.CastWindowEvent;
using ValvaTo.Model.EventHandles.SmartControlEvent;
using ValvaTo.Services;

namespace ValvaTo
{
    /// <summary>
    /// What the cast windows ask for: the phone's keys, sending files, and ending the phone's
    /// mirror, the smart control and the desktop cast.
    /// </summary>
    public partial class MainViewModel
    {
        /// <summary>
        /// The connected phone asked for the smart control and has not ended it.
        /// </summary>
        private bool smartControlByPhone;

        private void RegisterCastWindowEvents()
        {
            var messenger = WeakReferenceMessenger.Default;
            messenger.Register<ButtonBackClickEvent>(this, (r, m) => FreelinkService.Instance.SdkOnBack());
            messenger.Register<ButtonHomeClickEvent>(this, (r, m) => FreelinkService.Instance.SdkOnHome());
            messenger.Register<ButtonTaskClickEvent>(this, (r, m) => FreelinkService.Instance.SdkAndroidMultiTask());
            messenger.Register<CastWindowDropFilesEvent>(this, (r, m) => DropFiles(m.Files?.ToArray()));
            messenger.Register<ButtonTransfileClickEvent>(this, (r, m) => PickFilesToSend());
            messenger.Register<StopCastConfirmClickEvent>(this, (r, m) => StopMirror(m.Result));
            messenger.Register<StopCaptureDesktopFromFloatToolEvent>(this, (r, m) => StopDesktopCast(m.CastDesktopFlowType));
            messenger.Register<SmartControlMouseMoveEvent>(this, (r, m) => FreelinkService.Instance.SdkSendTcpData(m.MoveData, m.MoveData.Length, connectedSocketId));
            messenger.Register<StopSmartControlEvent>(this, (r, m) => EndSmartControl());
        }

        /// <summary>
        /// The cast window's file button: the chosen files go to the phone.
        /// </summary>
        private void PickFilesToSend()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true };
            if (dialog.ShowDialog() == true)
            {
                DropFiles(dialog.FileNames);
            }
        }

        /// <summary>
        /// The phone's mirror ends once the user confirms; the SDK's answer closes the window.
        /// </summary>
        private void StopMirror(ButtonResult result)
        {
            if (result == ButtonResult.Yes && SelectItem != null && connectedSocketId >= 0)
            {
                FreelinkService.Instance.DisconnetMirror(JsonConvert.SerializeObject(SelectItem), connectedSocketId);
            }
        }

        /// <summary>
        /// The desktop cast stopped from its floating window: the TV's through CastService, the
        /// phone's by asking the phone to stop.
        /// </summary>
        internal void StopDesktopCast(CastDesktopFlowType flowType)
        {
            if (flowType == CastDesktopFlowType.FlowToTV)
            {
                StopCastToTV();
            }
            else if (connectedSocketId >= 0)
            {
                SendUserData(TransDataService.MakeStopMirrorByTransData(AppService.Instance.GetDeviceId()), connectedSocketId);
            }
        }

        /// <summary>
        /// The smart-control window closed here: the phone that asked for it is told it ended.
        /// </summary>
        internal void EndSmartControl()
        {
            if (!smartControlByPhone)
            {
                return;
            }
            smartControlByPhone = false;
            var request = TransDataService.CreateBusinessRequest<SmartControlRequestPayload>(BizType.SmartControl, AppService.Instance.GetDeviceId(), Utility.GuidTo16String());
            request.payload = new SmartControlRequestPayload { type = BusinessSmartControlType.EndControl };
            SendUserData(request, connectedSocketId);
        }
    }
}
