/*
 * Declares the P/Invoke entry points of two native decoder libraries, one for video and one for
 * audio, as static extern methods. Each binds with the Cdecl calling convention and by an exact
 * EntryPoint name, so each name must match the export exactly as written. Only the create and
 * destroy calls return or take an instance pointer. Start, Decoder and Stop take none, so they act
 * on whatever state the library keeps internally.
 */
using ValvaTo.Helper;
using System;
using System.Runtime.InteropServices;

namespace ValvaTo.DllAPI.Capture
{
    /// <summary>
    /// 视频解码器的SDK
    /// </summary>
    public class SmartControlSDK
    {
        /// <summary>
        /// The runtime resolves the library on the first call rather than when the class loads, so
        /// a missing file shows up then as DllNotFoundException.
        /// </summary>
        const string DLL_PATH = "XTunnelVedioDecoder.dll";


        #region 创建和销毁解码器


        /// <summary>
        /// 创建解码器
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SdkCreateVideoDecoder")]
        public static extern IntPtr SdkCreateVideoDecoder();

        /// <summary>
        /// 销毁解码器
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "DestoryVideoDecoder")]
        public static extern int DestoryVideoDecoder(IntPtr pInstance);
        #endregion

        #region 解码器的初始化，开始、解码、停止
        /// <summary>
        /// 解码器初始化
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Init")]
        public static extern int Init(uint pInstance, int isiod);

        /// <summary>
        /// Start, Decoder and Stop return int status codes, which the service layer treats as
        /// success only when they equal 0.
        /// </summary>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Start")]
        public static extern int Start();

        /// <summary>
        /// Decoder reads dataLen bytes from data, so the caller must keep that memory allocated
        /// until the call returns.
        /// </summary>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Decoder")]
        public static extern int Decoder(IntPtr data, int dataLen);

        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Stop")]
        public static extern int Stop();
        #endregion






    }


    /// <summary>
    /// Audio counterpart with the same call shape but bound to its own library, so its Init, Start,
    /// Stop and Decoder are separate exports from the video ones even though the names match.
    /// </summary>
    public class SmartControlAudioSDK
    {
        const string DLL_PATH = "XTunnelAudioDecoder.dll";
        #region 创建和销毁解码器


        /// <summary>
        /// 创建解码器
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SdkCreateAudioDecoder")]
        public static extern IntPtr SdkCreateAudioDecoder();

        /// <summary>
        /// 销毁解码器
        /// </summary>
        /// <returns></returns>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "DestoryAudioDecoder")]
        public static extern int DestoryAudioDecoder(IntPtr pInstance);
        #endregion

        #region 解码器的初始化，开始、解码、停止
        /// <summary>
        /// 解码器初始化
        /// </summary>
        /// <param name="wBitsPerSample"></param>
        /// <param name="nChannels"></param>
        /// <returns></returns>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Init")]
        public static extern int Init(int wBitsPerSample, int nChannels);

        /// <summary>
        /// Called after the audio Init, which takes bits per sample and channel count.
        /// </summary>
        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Start")]
        public static extern int Start();

        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Stop")]
        public static extern int Stop();

        [DllImport(DLL_PATH, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "Decoder")]
        public static extern int Decoder(IntPtr data, int len);
        #endregion






    }
}
