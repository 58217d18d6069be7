/*
 * Declares P/Invoke entry points into a native desktop capture and encoding library; every call
 * after SdkCreateDeskCapEncoder takes the handle it returns. Encoded video reaches managed code
 * through the ResponseDeskVideo delegate registered with SetCoderDataCallback, and
 * RequestIKeyFrame asks the encoder for a key frame. Nothing here stores the handle or the
 * delegate, so the caller has to keep the delegate referenced for as long as the library may call
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaTo.DllAPI.Capture
{
    public class CaptureScreenSDK
    {
		private const string DLL_PATH = "XTunnelDeskCapture.dll";
		/// <summary>
		/// 创建桌面采集编码实例
		/// </summary>
		[DllImport(DLL_PATH, EntryPoint = "SdkCreateDeskCapEncoder", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr SdkCreateDeskCapEncoder();

		[DllImport(DLL_PATH, EntryPoint = "SdkInit", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SdkInit(IntPtr pInstance, string jsonCapture, IntPtr hPreviewWnd);

		[DllImport(DLL_PATH, EntryPoint = "SetCoderDataCallback", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SetCoderDataCallback(IntPtr pInstance, [MarshalAs(UnmanagedType.FunctionPtr)] ResponseDeskVideo deskVideo);

		[DllImport(DLL_PATH, EntryPoint = "Start", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Start(IntPtr pInstance);

		[DllImport(DLL_PATH, EntryPoint = "Close", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Close(IntPtr pInstance);

		[DllImport(DLL_PATH, EntryPoint = "RequestIKeyFrame", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern int RequestIKeyFrame(IntPtr pInstance);

	}
}
