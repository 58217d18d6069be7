/*
 * Tests how MainViewModel handles data from a connected phone and what it sends back: clipboard
 * copies in both directions, status messages from the SDK, and ending a smart-control session.
 * Received captures what the code under test posts on WeakReferenceMessenger. Sent captures what
 * the code would send to phones by swapping MainViewModel.SendUserData for a recorder, so no
 * socket is used. When a test checks both the event and the reply, the two nest with Sent
 * outermost.
 */
using System.Text;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CmdEvent;
using Xunit;

namespace ValvaTo.Tests
{
    public class PhoneLinkTests
    {
        /// <summary>
        /// Registers a fresh object for messages of type T, runs act, and always unregisters the
        /// object afterwards. It returns the last T sent during act, or null if none was sent. The
        /// local variable keeps the recipient alive while act runs, which the weak-reference
        /// messenger needs.
        /// </summary>
        private static T Received<T>(Action act) where T : class
        {
            var recipient = new object();
            T message = null;
            WeakReferenceMessenger.Default.Register<object, T>(recipient, (r, m) => message = m);
            try
            {
                act();
            }
            finally
            {
                WeakReferenceMessenger.Default.UnregisterAll(recipient);
            }
            return message;
        }

        /// <summary>
        /// The business messages that act sends to phones, with their sockets.
        /// </summary>
        private static List<(BusinessModel model, int socketId)> Sent(Action act)
        {
            var sent = new List<(BusinessModel model, int socketId)>();
            var link = MainViewModel.Instance;
            var send = link.SendUserData;
            // The recorder returns 0 for every send, and the original delegate is put back in
            // finally even if act throws.
            link.SendUserData = (model, socketId) => { sent.Add((model, socketId)); return 0; };
            try
            {
                act();
            }
            finally
            {
                link.SendUserData = send;
            }
            return sent;
        }

        [Fact]
        public void APhonesCopyIsHandedOnAndAnswered()
        {
            // The clipboard text, "你好 world" here, is sent as Base64 of its UTF-8 bytes, and the
            // handler is expected to decode it.
            string json = "{\"msgType\":1,\"bizType\":1,\"devName\":\"小米手机\",\"taskId\":\"T7\",\"payload\":{\"clipboardData\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("你好 world")) + "\"}}";
            ReceiveCopyPasteEvent copy = null;
            var replies = Sent(() => copy = Received<ReceiveCopyPasteEvent>(() => MainViewModel.Instance.OnUserData(Encoding.UTF8.GetBytes(json), 42)));

            Assert.Equal("你好 world", copy.CopyPasteContent);
            Assert.Equal("小米手机", copy.DeviceName);
            // Exactly one reply is expected: a response on the same socket 42, with the request's
            // bizType and taskId.
            var (reply, socketId) = Assert.Single(replies);
            Assert.Equal(42, socketId);
            Assert.Equal(BizType.CopyPastShare, reply.bizType);
            Assert.Equal(MsgType.MessageResponse, reply.msgType);
            Assert.Equal("T7", reply.taskId);
        }

        [Fact]
        public void APhonesCopyOfAFileIsHandedOnAsItsPath()
        {
            // This clipboardData is not valid Base64 because it contains a '.', and the handler is
            // expected to hand it on unchanged and still answer.
            string json = "{\"msgType\":1,\"bizType\":1,\"taskId\":\"T9\",\"payload\":{\"clipboardData\":\"/storage/emulated/0/DCIM/a.jpg\"}}";
            ReceiveCopyPasteEvent copy = null;
            var replies = Sent(() => copy = Received<ReceiveCopyPasteEvent>(() => MainViewModel.Instance.OnUserData(Encoding.UTF8.GetBytes(json), 42)));

            Assert.Equal("/storage/emulated/0/DCIM/a.jpg", copy.CopyPasteContent);
            Assert.Equal("T9", Assert.Single(replies).model.taskId);
        }

        [Fact]
        public void EachStatusMessageSendsItsEvent()
        {
            // Pairs each status message id with the event type that DispatchStatus should post for
            // it.
            var table = new (MSG_ID id, Type eventType)[]
            {
                (MSG_ID.Device_Init, typeof(Device_Init_Event)),
                (MSG_ID.Device_Lock, typeof(Device_Lock_Event)),
                (MSG_ID.Device_AudioChange, typeof(Device_AudiChange_Event)),
                (MSG_ID.Device_Pair, typeof(Device_Pair_Event)),
                (MSG_ID.Device_Hid_SUCCESSED, typeof(Device_Hid_SUCCESSED_Event)),
                (MSG_ID.Device_Hid_DISCONNECT, typeof(Device_Hid_DISCONNECT_Event)),
                (MSG_ID.Device_A2dp_SUCCESSED, typeof(Device_A2dp_SUCCESSED_Event)),
                (MSG_ID.Device_A2dp_DISCONNECT, typeof(Device_A2dp_DISCONNECT_Event)),
                (MSG_ID.Android_Video_Size, typeof(Android_Video_Size_Event)),
                (MSG_ID.Server_Airplay_Decoder, typeof(Server_Airplay_Decoder_Event)),
                (MSG_ID.Android_Video_Decoder, typeof(Android_Video_Decoder_Event)),
                (MSG_ID.Device_BluetoothWifi_State, typeof(BluetoothStatusEvent)),
                (MSG_ID.Bluetooth_Mac, typeof(Bluetooth_Mac_Event)),
                (MSG_ID.Disconnect_Ok, typeof(Device_Disconnect_Ok_Event)),
                (MSG_ID.Diconnect_mirror, typeof(Diconnect_mirror_Event)),
                (MSG_ID.RequestHidCtrol, typeof(RequestHidControl_Event)),
                (MSG_ID.Device_Exit, typeof(Device_Exit_Cmd_Event)),
                (MSG_ID.Device_WifiDirector_State, typeof(DeviceWifiDirectorState_Event)),
            };
            // Received is generic, so reflection fetches it and MakeGenericMethod supplies each
            // event type, which is known only at run time.
            var received = typeof(PhoneLinkTests).GetMethod(nameof(Received), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            foreach (var (id, eventType) in table)
            {
                var info = new SDKMsgInfo { msgid = (int)id, state = 1 };
                // The same JSON, with msgid, width and height, is used for every id.
                string json = JsonConvert.SerializeObject(new { msgid = (int)id, width = 1080, height = 2340 });
                var message = received.MakeGenericMethod(eventType).Invoke(null, new object[] { (Action)(() => MainViewModel.Instance.DispatchStatus(info, json)) });
                Assert.True(message != null, $"{id} sent no {eventType.Name}");
            }
        }

        [Fact]
        public void TheSmartControlClosedHereIsEndedOnThePhoneButNotEchoed()
        {
            var link = MainViewModel.Instance;
            // Control(1) is the phone starting smart control and Control(0) the phone ending it,
            // both with taskId T8.
            byte[] Control(int type) => Encoding.UTF8.GetBytes("{\"msgType\":1,\"bizType\":2,\"taskId\":\"T8\",\"payload\":{\"type\":" + type + "}}");

            // After the phone starts the session on socket 7, a stop posted locally must send
            // exactly one request to the phone, with type 0.
            var (end, _) = Assert.Single(Sent(() =>
            {
                link.OnUserData(Control(1), 7);
                WeakReferenceMessenger.Default.Send(new Model.EventHandles.SmartControlEvent.StopSmartControlEvent());
            }));
            Assert.Equal(BizType.SmartControl, end.bizType);
            Assert.Equal(MsgType.MessageRequest, end.msgType);
            Assert.Contains("\"type\":0", JsonConvert.SerializeObject(end));

            // When the phone ends the session itself, nothing must be sent back.
            Assert.Empty(Sent(() =>
            {
                link.OnUserData(Control(1), 7);
                link.OnUserData(Control(0), 7);
            }));
        }

        [Fact]
        public void TheSharedClipboardGoesToThePhoneAsItReadsIt()
        {
            // A shared copy posted locally must send exactly one request to the phone.
            var (sent, _) = Assert.Single(Sent(() => WeakReferenceMessenger.Default.Send(new SendShareCopyPasteEvent { ShareContent = "复制的 text" })));

            // The recorded model is serialised and read back as
            // BusinessModel<CopyPastShareRequestPayload> to reach its typed payload.
            var share = JsonConvert.DeserializeObject<BusinessModel<CopyPastShareRequestPayload>>(JsonConvert.SerializeObject(sent));
            Assert.Equal(BizType.CopyPastShare, share.bizType);
            Assert.Equal(MsgType.MessageRequest, share.msgType);
            // The text goes out as Base64 of its UTF-8 bytes.
            Assert.Equal("复制的 text", Encoding.UTF8.GetString(Convert.FromBase64String(share.payload.clipboardData)));
        }
    }
}
