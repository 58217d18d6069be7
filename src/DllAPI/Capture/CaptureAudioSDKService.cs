/*
 * Wraps a native audio-capture library behind a process-wide singleton and hands each captured
 * buffer to a caller-supplied handler as a managed byte array. InitCapturAudio creates the native
 * instance and keeps the managed callback in a property. StartCaptureudio then stores the handler,
 * passes a JSON config with captype 1 to SdkInit, and starts capture. The native side calls
 * OnCaptureAudioCallback, which copies each buffer and forwards it. MakeRequestPacket frames audio
 * bytes with a type byte and a big-endian length for sending.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Models;

namespace ValvaTo.DllAPI.Capture
{
	public class CaptureAudioSDKService
	{
		private const string DLL_PATH = "XTunnelAudioCaptue.dll";

		/// <summary>
		/// Guards lazy creation in Instance so that concurrent first calls still produce a single
		/// object.
		/// </summary>
		private static readonly object instanceLockObj = new object();
		private static CaptureAudioSDKService _instance;

		/// <summary>
		/// 创建音频采集实例
		/// </summary>
		[DllImport(DLL_PATH, EntryPoint = "SdkCreateAudioCaptrue", CharSet = CharSet.Unicode,
			SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr SdkCreateAudioCaptrue();

		[DllImport(DLL_PATH, EntryPoint = "SetLog", CharSet = CharSet.Unicode, SetLastError = true,
			CallingConvention = CallingConvention.Cdecl)]
		static extern int SetLog(int bLog, string logpath);

		[DllImport(DLL_PATH, EntryPoint = "SdkInit", CharSet = CharSet.Unicode, SetLastError = true,
			CallingConvention = CallingConvention.Cdecl)]
		static extern int SdkInit(IntPtr pInstance, string jsonCapture,
			[MarshalAs(UnmanagedType.FunctionPtr)] ResponseAudio responseAudio);

		[DllImport(DLL_PATH, EntryPoint = "Start", CharSet = CharSet.Unicode, SetLastError = true,
			CallingConvention = CallingConvention.Cdecl)]
		static extern int Start(IntPtr pInstance);

		[DllImport(DLL_PATH, EntryPoint = "Stop", CharSet = CharSet.Unicode, SetLastError = true,
			CallingConvention = CallingConvention.Cdecl)]
		static extern int Stop(IntPtr pInstance);

		private Action<byte[], int> audioDataCallbackAction { get; set; }

		/// <summary>
		/// Holding the delegate here keeps it reachable while native code holds the function
		/// pointer made from it. Without this, the library could call into a delegate the garbage
		/// collector has reclaimed.
		/// </summary>
		private ResponseAudio audioCB { get; set; }

		/// <summary>
		/// Native handle returned by SdkCreateAudioCaptrue. It stays zero until InitCapturAudio
		/// runs, and SdkInit, Start and Stop all receive it.
		/// </summary>
		public nint captureInstance;

		public static CaptureAudioSDKService Instance
		{
			get
			{
				lock (instanceLockObj)
				{
					if (_instance == null)
					{
						_instance = new CaptureAudioSDKService();
					}
				}

				return _instance;
			}
		}
	
		/// <summary>
		/// Must run before StartCaptureudio, which passes audioCB and captureInstance to native
		/// code.
		/// </summary>
		public void InitCapturAudio()
		{
			audioCB = OnCaptureAudioCallback;
			captureInstance = SdkCreateAudioCaptrue();
		}

		public void StartCaptureudio(Action<byte[], int> audioDataCallback)
		{
			// Set before SdkInit so that buffers arriving as soon as capture starts reach the new
			// handler.
			audioDataCallbackAction = audioDataCallback;


			AudioCaptureInfo captureInfo = new AudioCaptureInfo();
			captureInfo.captype = 1;
			string jsonCaptureParam = JsonHelper.JsonSerializerObject(captureInfo);


			int initRet = SdkInit(captureInstance, jsonCaptureParam, audioCB);
			LogHelper.Info($"CaptureAudioSDKService.SdkInit,return:{initRet}");

			int startRet = Start(captureInstance);

		}

		public int StopCaptureAudio()
		{
			return Stop(captureInstance);
		}

		/// <summary>
		/// 回调函数
		/// </summary>
		/// <param name="data"></param>
		/// <param name="len"></param>
		/// <param name="inencode"></param>
		/// <param name="pcallbackArg"></param>
		private void OnCaptureAudioCallback(IntPtr data, int len, bool inencode, IntPtr pcallbackArg)
		{
			// Only data and len are used. The bytes are copied into a fresh array, so the handler
			// owns its copy and can keep it after the callback returns.
			byte[] buf = new byte[len];
			Marshal.Copy(data, buf, 0, len);

			audioDataCallbackAction?.Invoke(buf,len);
		}

		/// <summary>
		/// Builds a packet laid out as type byte, 4-byte length, then payload. HostToNetworkOrder
		/// followed by GetBytes yields big-endian length bytes on any host. For a 100-byte payload
		/// the packet is 105 bytes, and bytes 1 to 4 hold 00 00 00 64.
		/// </summary>
		public byte[] MakeRequestPacket(byte[] requestBytes)
		{
			// 消息类型
			byte msgType = CMD.AUDIO;

			// 将请求数据包的长度转换为网络字节顺序
			int requestLength = IPAddress.HostToNetworkOrder(requestBytes.Length);

			// 将请求数据包的长度转换为字节数组
			byte[] requestLengthBytes = BitConverter.GetBytes(requestLength);

			// 计算发送数据包的总长度
			int packetLength = 1 + requestLengthBytes.Length + requestBytes.Length;

			// 创建一个足够容纳整个数据包的字节数组
			byte[] packet = new byte[packetLength];

			// 将消息类型放入字节数组的第一个位置
			packet[0] = msgType;

			// 将请求数据包的长度复制到字节数组的第二到第五个位置
			Array.Copy(requestLengthBytes, 0, packet, 1, requestLengthBytes.Length);

			// 将请求数据包的内容复制到字节数组的第六个位置开始
			Array.Copy(requestBytes, 0, packet, requestLengthBytes.Length + 1, requestBytes.Length);

			return packet;
		}

	}
}
