/*
 * Drives a native screen-capture encoder and hands each encoded frame to a managed callback. A
 * caller either picks a preset from the quality table or asks for a size derived from the physical
 * screen. Both paths store the callback and go through the private StartCaptureScreen, which
 * serializes the settings to JSON, creates and initializes the encoder, registers VideoCallback
 * and starts it. Frames arrive on VideoCallback, are copied into managed arrays and passed on, and
 * MakeMediaRequestPacket frames such data for sending. SetForceKeyFrame and StopCaptureScrren act
 * on whichever encoder was created last.
 */
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ValvaTo.DllAPI.Capture
{
    /// <summary>
    /// Process-wide singleton that holds one native capture encoder at a time in
    /// encoderInstance and forwards each encoded frame to the callback given at start.
    /// </summary>
    public class CaptureScreenSDKService
    {
        private static CaptureScreenSDKService _instance;

        /// <summary>
        /// 静态锁定对象
        /// </summary>
        private static readonly object instanceLockObj = new object();

        /// <summary>
        /// Preset capture settings keyed by quality, filled by the constructor through
        /// InitCapturScreen.
        /// </summary>
        private Dictionary<CaptureQuality, CaptureInfo> capturInfos = new Dictionary<CaptureQuality, CaptureInfo>();

        public static CaptureScreenSDKService Instance
        {
            get
            {
                // Creation happens under the lock, so concurrent first calls build only one
                // instance.
                lock (instanceLockObj)
                {
                    if (_instance == null)
                    {
                        _instance = new CaptureScreenSDKService();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Handle of the native encoder from the last start; it is zero before any start and is not
        /// cleared by StopCaptureScrren.
        /// </summary>
        public IntPtr encoderInstance;

        public CaptureScreenSDKService()
        {
            InitCapturScreen();
        }



        private Action<byte[], int, ulong> VideoDataCallback { get; set; }


        /// <summary>
        /// Holds the delegate passed to native code, so it stays referenced and is not collected
        /// while the encoder may still call it.
        /// </summary>
        private ResponseDeskVideo videoCB { get; set; }



        /// <summary>
        /// Fills the preset table with three quality levels, from 1920x1080 at 50 fps down to
        /// 1080x600 at 20 fps. Dictionary.Add throws on a duplicate key, so a second call on the
        /// same instance fails with ArgumentException.
        /// </summary>
        public void InitCapturScreen()
        {
            CaptureInfo captureInfo = new CaptureInfo();
            captureInfo.width = 1920;
            captureInfo.height = 1080;
            captureInfo.framerate = 50;
            captureInfo.quality = 40;
            capturInfos.Add(CaptureQuality.High, captureInfo);

            captureInfo = new CaptureInfo();
            captureInfo.width = 1280;
            captureInfo.height = 720;
            captureInfo.framerate = 25;
            captureInfo.quality = 20;
            capturInfos.Add(CaptureQuality.Medium, captureInfo);

            captureInfo = new CaptureInfo();
            captureInfo.width = 1080;
            captureInfo.height = 600;
            captureInfo.framerate = 20;
            captureInfo.quality = 10;
            capturInfos.Add(CaptureQuality.Low, captureInfo);
        }

        public CaptureInfo GetCaptureInfo(CaptureQuality captureQuality)
        {

            // Returns null both for an empty table and for a quality with no preset, so callers
            // must check the result.
            if (this.capturInfos == null || capturInfos.Count == 0)
            {
                return null;
            }
            if (capturInfos.ContainsKey(captureQuality))
            {
                return capturInfos[captureQuality];
            }
            else
                return null;

        }


        /// <summary>
        /// 开始捕捉屏幕
        /// </summary>
        /// <param name="videoDataCallback"></param>
        /// <param name="captureQuality"></param>
        public void StartCaptureScreen(Action<byte[], int, ulong> videoDataCallback, CaptureQuality captureQuality)
        {
            VideoDataCallback = videoDataCallback;
            //图像帧
            // The indexer throws KeyNotFoundException if InitCapturScreen has not run.
            CaptureInfo captureInfo = capturInfos[captureQuality];
            StartCaptureScreen(captureInfo);
        }

        public void StartCaptureScreenBySmartControl(Action<byte[], int, ulong> videoDataCallback, int width, int height)
        {
            // Any exception, including a failure to read the physical screen size, is logged and
            // swallowed, so the caller gets no sign that capture did not start.
            try
            {
                ValvaTo.Services.AppService.Instance.TraceWriteline($"Before:捕捉屏幕分辨率：Width:{width},Height:{height}");

                var rest = WindowsAPIHelper.GetActualPyhical();
                int phyWidth = rest.Item1;
                int phyHeight = rest.Item2;
                double aspectRatio = (double)phyWidth / phyHeight;

                // Example: width 1925 gives small 5 and width 1920; on a 2560x1440 screen
                // aspectRatio is about 1.778 and height becomes 1080.
                int small = width % 16;
                width = width - small;
                // Widths at or above the physical width take the full physical size. For example,
                // 3000 on a 2560x1440 screen rounds to 2992, which is then clamped to 2560x1440.
                // Only the width is rounded to a multiple of 16; the height comes from the aspect
                // ratio and is not rounded.
                if (width >= phyWidth)
                {
                    width = phyWidth;
                    height = phyHeight;
                }
                else
                {
                    height = Convert.ToInt32(width / aspectRatio);
                }

                ValvaTo.Services.AppService.Instance.TraceWriteline($"Finall:捕捉屏幕分辨率：Width:{width},Height:{height}");
                LogHelper.Info($"Finall:捕捉屏幕分辨率：Width:{width},Height:{height}");
                VideoDataCallback = videoDataCallback;

                // Unlike the presets, this path always uses 25 fps and quality 60, whatever the
                // requested size.
                CaptureInfo captureInfo = new CaptureInfo();
                captureInfo.width = width;
                captureInfo.height = height;
                captureInfo.framerate = 25;
                captureInfo.quality = 60;

                StartCaptureScreen(captureInfo);
            }
            catch (Exception ex)
            {
                LogHelper.Error("StartCaptureScreenBySmartControl 发生异常：Message:" + ex.Message + ",Stack  crace:" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Each call creates a new native encoder and overwrites encoderInstance, so
        /// StopCaptureScrren only reaches the most recent one.
        /// </summary>
        private void StartCaptureScreen(CaptureInfo info)
        {
            string paramJson = JsonHelper.JsonSerializerObject(info);
            //1.创建编码器(DLL 接口)

            encoderInstance = CaptureScreenSDK.SdkCreateDeskCapEncoder();
            int result = CaptureScreenSDK.SdkInit(encoderInstance, paramJson, IntPtr.Zero);

            //委托的定义
            videoCB = new ResponseDeskVideo(this.VideoCallback);
            var setResut = CaptureScreenSDK.SetCoderDataCallback(encoderInstance, videoCB);
            LogHelper.Info("StartCaptureScreen 捕捉屏幕画面，参数：" + paramJson);
            var startResutn = CaptureScreenSDK.Start(encoderInstance);
        }

        public int StopCaptureScrren()
        {
            LogHelper.Info("停止捕捉屏幕画面");
            ValvaTo.Services.AppService.Instance.TraceWriteline("停止捕捉屏幕");
            // Returns the native Close result for the current encoderInstance; if no start has
            // happened, it passes a zero handle.
            return CaptureScreenSDK.Close(encoderInstance);
        }

        private void VideoCallback(IntPtr data, int len, ulong timestamp, bool inencode, bool isKey, int mode, IntPtr pCallbackAr)
        {
            // Copies len bytes out of the native buffer into a new managed array, so the callback
            // gets data that does not depend on native memory; the key-frame and mode arguments
            // are not passed on.
            byte[] buff = new byte[len];
            Marshal.Copy(data, buff, 0, len);
            VideoDataCallback?.Invoke(buff, len, timestamp);

        }

        /// <summary>
        /// Builds a packet of 1 command byte, a 4-byte big-endian length, an 8-byte big-endian
        /// timestamp and the payload. The length counts only the timestamp and payload, so for 100
        /// data bytes it holds 108 and the packet is 113 bytes long.
        /// </summary>
        public byte[] MakeMediaRequestPacket(byte[] data, ulong timestamp)
        {
            byte[] timeArr = BitConverter.GetBytes(timestamp);

            // BitConverter uses host byte order, so reversing the bytes yields big-endian order on
            // little-endian hosts.
            timeArr = timeArr.Reverse<byte>().ToArray();//转换为Big-Endian


            int length = timeArr.Length + data.Length;

            // HostToNetworkOrder puts the int into big-endian order before BitConverter writes its
            // bytes, which matches the timestamp's order.
            int len = System.Net.IPAddress.HostToNetworkOrder(length);

            byte[] netLentyBts = BitConverter.GetBytes(len);



            int allCount = 1 + netLentyBts.Length + timeArr.Length + data.Length;

            byte[] headPacket = new byte[allCount];

            headPacket[0] = CMD.MEDIA;

            Array.Copy(netLentyBts, 0, headPacket, 1, netLentyBts.Length);

            Array.Copy(timeArr, 0, headPacket, netLentyBts.Length + 1, timeArr.Length);

            Array.Copy(data, 0, headPacket, netLentyBts.Length + timeArr.Length + 1, data.Length);

            return headPacket;
        }


        /// <summary>
        /// Asks the current encoder to emit a key frame; returns true only when the native call
        /// returns 0.
        /// </summary>
        public bool SetForceKeyFrame()
        {

            ValvaTo.Services.AppService.Instance.TraceWriteline($"Begin SetForceKeyFrame");
            LogHelper.Info($"Begin SetForceKeyFrame ");
            var result = CaptureScreenSDK.RequestIKeyFrame(encoderInstance);
            LogHelper.Info("SetForceKeyFrame  Result:" + result.ToString());
            ValvaTo.Services.AppService.Instance.TraceWriteline($"End SetForceKeyFrame");
            return result == 0;
        }
    }
}
