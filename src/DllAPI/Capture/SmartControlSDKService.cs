/*
 * Wraps the native video and audio decoders in two lazily created singletons that track decoder
 * state in flags. The video service expects Init with a window handle, then StartDecoder, then
 * Decoder for each frame until StopDecoder, with DestoryVideoDecoder to release the decoder. While
 * it is stopped, Decoder is refused. The audio service expects Init before its first StartDecoder.
 * Starting it again stops, destroys and re-creates the decoder, and StopDecoder both stops and
 * destroys it. Each Decoder call copies the frame into unmanaged memory for the one native call
 * and frees that memory afterwards.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ValvaTo.DllAPI.Capture
{
    public class SmartControlSDKService
    {
        private static SmartControlSDKService _instance;

        /// <summary>
        /// 静态锁定对象
        /// </summary>
        private static readonly object instanLockObj = new object();

        public static SmartControlSDKService Instance
        {
            get
            {
                lock (instanLockObj)
                {
                    if (_instance == null)
                    {
                        _instance = new SmartControlSDKService();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Instance pointer returned by the native create call; only DestoryVideoDecoder passes it
        /// back.
        /// </summary>
        private nint decoderIntptr;
        /// <summary>
        /// Set by StartDecoder and cleared by StopDecoder; while it is false, Decoder returns false
        /// without calling native code.
        /// </summary>
        private bool canDecoder = false;
        private SmartControlSDKService()
        {

        }


        /// <summary>
        /// The window handle, cast to uint, is passed to Init as the container for the video
        /// picture; the created instance pointer is kept only for later destruction.
        /// </summary>
        public void Init(IntPtr windowHandle)
        {
            //1.创建解码器
            decoderIntptr = SmartControlSDK.SdkCreateVideoDecoder();

            //2.初始化解码器(视频画面的容器)
            int result = SmartControlSDK.Init((uint)windowHandle, 0);

            Trace.WriteLine("解码器初始化结果-------- Result:" + result.ToString());
        }


        /// <summary>
        /// 销毁解码器
        /// </summary>
        /// <returns></returns>
        public bool DestoryVideoDecoder()
        {
            LogHelper.Info("DestoryVideoDecoder");
            var result = SmartControlSDK.DestoryVideoDecoder(decoderIntptr);
            LogHelper.Info("DestoryVideoDecoder  Result:" + result.ToString());
            return result == 0;
        }

        public bool StartDecoder()
        {
            LogHelper.Info("Start");
            var result = SmartControlSDK.Start();
            LogHelper.Info("Start  Result:" + result.ToString());
            canDecoder = true;
            return result == 0;
        }

        public bool Decoder(byte[] data, int dataLength)
        {
            if (!canDecoder)
            {
                return false;
            }
            // The unmanaged copy is made because the native call takes a raw pointer; it is freed
            // once the call returns.
            IntPtr ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            LogHelper.Info("Decoder");
            int result = SmartControlSDK.Decoder(ptr, data.Length);
            Marshal.FreeHGlobal(ptr);
            LogHelper.Info("Decoder Result:" + result.ToString());
            return result == 0;
        }

        /// <summary>
        /// Clears canDecoder before the native Stop, so frames that arrive during shutdown are
        /// refused even if Stop fails.
        /// </summary>
        public bool StopDecoder()
        {
            LogHelper.Info("Stop");
            canDecoder = false;
            var result = SmartControlSDK.Stop();
            LogHelper.Info("Stop  Result:" + result.ToString());
            return result == 0;
        }


    }


    public class SmartControlAudioSDKService
    {

        private static SmartControlAudioSDKService _instance;

        /// <summary>
        /// 静态锁定对象
        /// </summary>
        private static readonly object instanLockObj = new object();

        public static SmartControlAudioSDKService Instance
        {
            get
            {
                lock (instanLockObj)
                {
                    if (_instance == null)
                    {
                        _instance = new SmartControlAudioSDKService();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Pointer from the most recent native create; each Init replaces it.
        /// </summary>
        private nint audioIntptr;
        /// <summary>
        /// init marks a created decoder that still needs destroying; start marks a running decoder
        /// that still needs stopping.
        /// </summary>
        private bool init = false;
        private bool start = false;

        private SmartControlAudioSDKService()
        {

        }

        private void CreateAudioDecoder()
        {
            // 1.创建解码器
            audioIntptr = SmartControlAudioSDK.SdkCreateAudioDecoder();
        }

        public void Init(int bitPerSample, int channel)
        {
            LogHelper.Info($"初始化音频：bitPerSample:{bitPerSample},channel:{channel}");
            // StopDecoder does the teardown only when start is also set; otherwise it returns at
            // once and a new decoder is created.
            if (init)
            {
                LogHelper.Info("音频已经初始化，调用 Destory");
                //防止重复初始化
                StopDecoder();
            }
            LogHelper.Info("初始化 CreateAudioDecoder");
            Instance.CreateAudioDecoder();
            // 2.初始化解码器
            LogHelper.Info("Begin Init Audio");
            int initResult = SmartControlAudioSDK.Init(bitPerSample, channel);
            LogHelper.Info("Begin Init Audio");
            init = true;
        }

        private bool DestoryAudioDecoder()
        {
            LogHelper.Info("DestoryAudioDecoder");
            if (!init)
            {
                LogHelper.Info("init 为 False,直接返回");
                return false;
            }

            LogHelper.Info("DestoryVideoDecoder");
            var result = SmartControlAudioSDK.DestoryAudioDecoder(audioIntptr);
            LogHelper.Info("DestoryVideoDecoder  Result:" + result.ToString());

            init = false;

            return result == 0;
        }

        /// <summary>
        /// A first call only starts the decoder, so it needs a prior Init. A later call while the
        /// decoder is running stops it, destroys it and re-initializes it with the new format
        /// before starting.
        /// </summary>
        public bool StartDecoder(int bitPerSample, int channel)
        {
            if (start)
            {
                //重新开始
                StopDecoder();
                //重新初始化
                Init(bitPerSample, channel);
            }

            ValvaTo.Services.AppService.Instance.TraceWriteline("");
            LogHelper.Info("Start");
            var result = SmartControlAudioSDK.Start();
            LogHelper.Info("Start  Result:" + result.ToString());
            start = true;
            return result == 0;
        }

        public bool Decoder(byte[] data, int dataLength)
        {

            // dataLength must not exceed data.Length, or Marshal.Copy throws.
            IntPtr ptr = Marshal.AllocHGlobal(dataLength);
            Marshal.Copy(data, 0, ptr, dataLength);
            // 解码
            int result = SmartControlAudioSDK.Decoder(ptr, dataLength);
            Marshal.FreeHGlobal(ptr);

            return result == 0;
        }

        /// <summary>
        /// Returns false without any native call when the decoder is not started; otherwise it
        /// stops and destroys the decoder, which clears init, and reports only the Stop result.
        /// </summary>
        public bool StopDecoder()
        {
            if (!start)
            {
                return false;
            }
            LogHelper.Info("Stop");
            int stopResult = SmartControlAudioSDK.Stop();
            DestoryAudioDecoder();
            LogHelper.Info("Stop  Result:" + stopResult.ToString());

            start = false;
            return stopResult == 0;
        }

    }

}
