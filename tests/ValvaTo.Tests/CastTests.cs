/*
 * Tests CastService's control channel to a TV played by FakeTv on the loopback address. The cases
 * are the old register, confirm, port and prepare steps, a refused register, the new type-18
 * messages with their ports and mirror settings, and the commands and control requests the TV
 * starts itself. Each test sets tv.Reply to answer what the service sends, connects through
 * Connected, and then reads the service's frames in order with tv.Next. A frame the test does not
 * check must still be read before the next one. Every request gets a five-second token from Soon.
 */
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using ValvaTo.DllAPI.Capture;
using ValvaTo.Enums;
using ValvaTo.Model.Capture;
using ValvaTo.Services;
using Xunit;

namespace ValvaTo.Tests
{
    public class CastTests
    {
        private const string DevId = "PC-1";

        /// <summary>
        /// The TV's answers of the old path: each request echoed with its cmd.
        /// </summary>
        private static (byte, string)? OldPath(byte type, JsonNode body, string version, int registerState = 3)
        {
            // Only cmd is read. The register request (cmd 0) is answered as type 16 with the given
            // state and version, and the other requests as type 17 with state 0. The cmd 26 answer
            // also carries the TV's ports 7001 and 7002. Any other cmd gets null. The default
            // register state 3 is the one accepted, and 0 is the one refused.
            int cmd = (int)body["cmd"];
            return cmd switch
            {
                0 => (16, $"{{\"cmd\":0,\"state\":{registerState},\"version\":\"{version}\"}}"),
                220 => (17, "{\"cmd\":220,\"state\":0}"),
                26 => (17, "{\"cmd\":26,\"port2\":7001,\"port3\":7002,\"state\":0}"),
                203 => (17, "{\"cmd\":203,\"state\":0}"),
                1 => (17, "{\"cmd\":1}"),
                _ => null,
            };
        }

        private static async Task<CastService> Connected(FakeTv tv)
        {
            var cast = new CastService();
            var connected = await cast.Connect("127.0.0.1", tv.Port);
            Assert.True(connected.Success, connected.Message);
            return cast;
        }

        private static CancellationToken Soon() => new CancellationTokenSource(TimeSpan.FromSeconds(5)).Token;

        [Fact]
        public async Task TheOldProtocolRegistersConfirmsAndPrepares()
        {
            using var tv = new FakeTv();
            tv.Reply = (t, b) => OldPath(t, b, "39");
            using var cast = await Connected(tv);

            // With version 39, every later step of this test is sent as a type 16 or 17 frame.
            var register = await cast.DeviceRegister(DevId, "PC", 0, "1", Soon());
            Assert.True(register.Success);
            Assert.Equal("39", register.Result.version);
            Assert.True((await cast.ChannelConfirm("MAC", "PC", "1", DevId, ConnectMethod.List, Soon())).Success);
            var ports = await cast.BusinessPort(DevId, 8002, 8001, "10.0.0.2", Soon());
            Assert.Equal(7001, ports.Result.port2);
            Assert.True((await cast.PrepareCast(DevId, "MAC", "10.0.0.2", 8002, 8001, Soon())).Success);

            // tv.Next returns the frames the service sent, oldest first: the register as type 16
            // with cmd 0, then confirm 220, ports 26 and prepare 203 as type 17.
            Assert.Equal(new[] { (16, 0), (17, 220), (17, 26), (17, 203) }, Enumerable.Range(0, 4).Select(i => tv.Next()).Select(f => ((int)f.type, (int)f.body["cmd"])));

            // From here on the TV answers nothing, so StartCast can only end through its
            // one-second token; the test expects Common_Cancel well inside the ten-second guard.
            tv.Reply = (t, b) => null;
            var start = await cast.StartCast(DevId, "MAC", 1920, 1080, 30, 40, CaptureQuality.High, new CancellationTokenSource(TimeSpan.FromSeconds(1)).Token).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(CastResultCode.Common_Cancel, start.Code);
        }

        [Fact]
        public async Task ATVThatRefusesTheRegisterFailsTheConnect()
        {
            using var tv = new FakeTv();
            // State 0 in the register answer, instead of the accepted 3, must give
            // BizLogic_DeviceRegister_Refused.
            tv.Reply = (t, b) => OldPath(t, b, "39", registerState: 0);
            using var cast = await Connected(tv);

            var register = await cast.DeviceRegister(DevId, "PC", 0, "1", Soon());

            Assert.False(register.Success);
            Assert.Equal(CastResultCode.BizLogic_DeviceRegister_Refused, register.Code);
        }

        [Fact]
        public async Task TheNewProtocolGetsThePortsAndAsksForTheMirrorCast()
        {
            using var tv = new FakeTv();
            // A type-18 request gets a type-18 answer that echoes its taskId, which ties the
            // answer to the request, and reports status 0 with the TV's ports 6001 to 6003.
            // Everything else goes through OldPath with version 41.
            tv.Reply = (t, b) => t == 18
                ? (18, $"{{\"msgType\":2,\"bizType\":0,\"taskId\":\"{b["taskId"]}\",\"payload\":{{\"status\":0,\"bizPorts\":[6001,6002,6003],\"devIp\":\"127.0.0.1\"}}}}")
                : OldPath(t, b, "41");
            using var cast = await Connected(tv);
            Assert.Equal("41", (await cast.DeviceRegister(DevId, "PC", 0, "1", Soon())).Result.version);
            // Drops the register frame, so the next read is the state check.
            tv.Next();

            var check = await cast.DeviceStateCheck(8002, 8001, "10.0.0.2", DevId, Soon());
            Assert.Equal(new[] { 6001, 6002, 6003 }, check.Result.payload.bizPorts);
            // The request carries this PC's two ports, 8002 and 8001, in the order given, while
            // the result holds the TV's three.
            Assert.Equal(new[] { 8002, 8001 }, tv.Next().body["payload"]["bizPorts"].AsArray().Select(p => (int)p));

            var preset = CaptureScreenSDKService.Instance.GetCaptureInfo(CaptureQuality.High);
            // These two requests get no answer in this test; only the frames they send are
            // checked, in the order they were sent.
            cast.SendTransdataRequest(TransDataService.MakeStartTVCastByTransData(DevId, preset));
            cast.SendTransdataRequest(TransDataService.MakeEnableControlRequest(DevId));

            var mirror = tv.Next().body;
            // The start request is expected as bizType 3 with payload type 1, with its video
            // settings taken from the High preset and its audio at 48000 Hz.
            Assert.Equal(3, (int)mirror["bizType"]);
            Assert.Equal(1, (int)mirror["payload"]["type"]);
            Assert.Equal(preset.width, (int)mirror["payload"]["videoConfig"]["encodeWidth"]);
            Assert.Equal(preset.framerate, (int)mirror["payload"]["videoConfig"]["videoFps"]);
            Assert.Equal(48000, (int)mirror["payload"]["audioConfig"]["sampleRate"]);
            var control = tv.Next().body;
            Assert.Equal("oecast_enable_control", (string)control["payload"]["parameterType"]);
        }

        [Fact]
        public async Task TheTVStopsTheCastAndThenLeaves()
        {
            using var tv = new FakeTv();
            tv.Reply = (t, b) => OldPath(t, b, "39");
            using var cast = await Connected(tv);
            var callbacks = new BlockingCollection<int>();
            // The cast callback gets the cmd of each message the TV sends unasked;
            // BlockingCollection lets the test wait up to five seconds for each one.
            cast.SetCastCallback(r => callbacks.Add(r.cmd));

            // cmd 25 from the TV must reach the callback as 25.
            tv.Send(17, "{\"cmd\":25,\"state\":0}");
            Assert.True(callbacks.TryTake(out int stop, TimeSpan.FromSeconds(5)));
            Assert.Equal(25, stop);

            // cmd 5 from the TV is expected to reach the callback as cmd 1 and to close the
            // connection; StopTcpClient must still report true after that.
            tv.Send(17, "{\"cmd\":5,\"state\":0}");
            Assert.True(callbacks.TryTake(out int gone, TimeSpan.FromSeconds(5)));
            Assert.Equal(1, gone);
            await tv.Closed.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.True(await cast.StopTcpClient().WaitAsync(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public async Task ARemoteControlRequestIsAllowed()
        {
            using var tv = new FakeTv();
            tv.Reply = (t, b) => OldPath(t, b, "41");
            using var cast = await Connected(tv);
            var requests = new BlockingCollection<string>();
            // The transdata callback receives the TV's raw JSON text.
            cast.SetTransdataCallback(requests.Add);

            tv.Send(18, "{\"msgType\":2,\"bizType\":4,\"taskId\":\"T1\",\"payload\":{\"parameterType\":\"oecast_request_enable_control\"}}");
            Assert.True(requests.TryTake(out string request, TimeSpan.FromSeconds(5)));
            // The answer reuses the taskId of the TV's request, read from that JSON.
            cast.SendTransdataRequest(TransDataService.MakeSmartAllowControlResult((string)JsonNode.Parse(request)["taskId"]));

            var answer = tv.Next().body;
            Assert.Equal("T1", (string)answer["taskId"]);
            Assert.Equal("oecast_allow_control_result", (string)answer["payload"]["parameterType"]);
            // controlResult 1 is what the test expects for an allowed request.
            Assert.Equal(1, (int)answer["payload"]["controlResult"]);
        }
    }
}
