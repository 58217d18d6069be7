/*
 * Declares managed bindings to functions exported by the native XTunnelSMLink.dll, covering device
 * connection, pairing, mirroring, file transfer, broadcasting, data sending and callback
 * registration. SdkCreateInstance returns an opaque handle, and every other binding here takes
 * that handle as its first argument. So SdkCreateInstance must be called first, and its result
 * kept for as long as the other calls are made. Every declaration uses the Cdecl convention,
 * UTF-16 strings and SetLastError. The class holds no state of its own; whatever state exists
 * lives behind the native handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaTo
{
    /// <summary>
    /// Contains only static extern declarations, so there is nothing to construct. The runtime
    /// loads the DLL on the first call to any of them. A missing DLL or export surfaces as
    /// DllNotFoundException or EntryPointNotFoundException at that call, not at startup.
    /// </summary>
    public class FreelinkPlus
    {
        /// <summary>
        /// Managed code never dereferences the returned IntPtr; it passes it back unchanged as
        /// instance. Because SetLastError is true on every binding, Marshal.GetLastWin32Error read
        /// immediately after a call returns the error value the native side set, before a later
        /// interop call overwrites it.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr SdkCreateInstance();

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SdkStopCheckBluetoothAndWifi(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkDestorySmlInterface(IntPtr instance);

        /// <summary>
        /// device is marshaled as a pointer to a null-terminated UTF-16 copy, and the marshaler
        /// frees that copy when the call returns. The native side can therefore rely on it only
        /// during the call.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkStartConnectDevice(IntPtr instance, string device);

        /// <summary>
        /// No EntryPoint is given, so the symbol looked up is exactly StartPairDevice, without the
        /// Sdk prefix most others carry. Renaming this method, or the two below it, changes which
        /// export is bound, and the call then fails with EntryPointNotFoundException.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int StartPairDevice(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void StartFileTransfer(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void AcceptFileTransfer(IntPtr instance, int bAccept, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkDisconnetDevice(IntPtr instance, int state, int socketId);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkUnPaireDevice(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkStartWatcher(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkStopWatcher(IntPtr instance);

        /// <summary>
        /// recvBleCmd and recvBleData are delegates that the marshaler turns into native function
        /// pointers. The runtime keeps them alive only for the duration of this call. If the native
        /// side invokes them later, the caller must hold its own references or the garbage
        /// collector may reclaim them. localMac is a raw pointer to memory the caller allocates and
        /// owns.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkStartBroadcast(IntPtr instance, int apStarted, int ip, IntPtr localMac, RecvBleCmd recvBleCmd, RecvBleData recvBleData);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkStopBroadcast(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkGetIsBleSurpport(IntPtr instance);

        /// <summary>
        /// ResponseMsg crosses as a function pointer, so the same keep-alive rule as for the
        /// broadcast callbacks applies.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSetCheckBlueAndWifiResult(IntPtr instance, ResponseMsg smlInterfaceInfo);

        /// <summary>
        /// Five delegates are registered here in one call, together with hWnd, which is passed as a
        /// native handle. Each delegate must stay referenced from managed code after this returns,
        /// for as long as the native side may call back. version crosses as a temporary UTF-16
        /// copy.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkInitFreeLink(IntPtr instance, IntPtr hWnd, ResponseMsg smlInterfaceInfo, FunDeviceInfo resDevice, RecvUserData data, string version, BluetoothData bluetoothData);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkOpenWifi(IntPtr instance, int open);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkOpenBluetooth(IntPtr instance, int open);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkOnBack(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkOnHome(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkAndroidMultiTask(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkAudioSwitchToPc(IntPtr instance, int bPc);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkShowPhonePassword(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkAcceptMirror(IntPtr instance, int bAccept, string device);

        /// <summary>
        /// logpath is copied as UTF-16, so paths with non-ASCII characters arrive without lossy
        /// narrowing, provided the native side reads wide strings.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSetLog(IntPtr instance, int bLog, string logpath);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkIsLocalNet(IntPtr instance, string remoteip, int isios);

        /// <summary>
        /// EntryPoint maps this shorter managed name onto the native export SdkStartMirror. Callers
        /// use StartMirror, while the DLL symbol keeps the Sdk prefix.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", EntryPoint = "SdkStartMirror", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int StartMirror(IntPtr instance, string device);

        /// <summary>
        /// Bound through EntryPoint to the export SdkDisconnetMirror. Unlike SdkDisconnetDevice,
        /// which takes a state and a socketId, this one takes the device string together with
        /// socketId.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", EntryPoint = "SdkDisconnetMirror", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int DisconnetMirror(IntPtr instance, string device, int socketId);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SdkGetBluetoothDeviceList(IntPtr instance);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern void SdkAcceptConnect(IntPtr instance, int bAccept, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSelectPairDevice(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkWakeUp(IntPtr instance, int iWake);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkHidConnect(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkHidDisConnect(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkA2dpConnect(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkRequestHidConnect(IntPtr instance, string device);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSendUiMsg(IntPtr instance, int hWnd, int uMsg, int wParam, int lParam);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkGetDriverState(IntPtr instance, int type);

        /// <summary>
        /// data is a raw pointer that carries no size, so length is the only bound the native side
        /// receives. The caller must keep that memory valid until the call returns. For a managed
        /// array, that means pinning it, for example with fixed or GCHandle.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSendUserData(IntPtr instance, IntPtr data, int length, int socketId);

        /// <summary>
        /// Same contract as SdkSendUserData: the caller owns and pins the buffer for the call, and
        /// length must not exceed the memory behind data.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSendTcpData(IntPtr instance, IntPtr data, int length, int socketId);

        /// <summary>
        /// The payload here is a string rather than a buffer, so the marshaler copies it as UTF-16
        /// and the caller needs no pinning.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSendRFCommData(IntPtr instance, string ipJson);

        /// <summary>
        /// cmd is passed alongside the raw buffer. The pointer-plus-length ownership rules of
        /// SdkSendUserData apply unchanged.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkSendBleCommData(IntPtr instance, int cmd, IntPtr data, int length);

        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkStartAirplayServer(IntPtr instance, int start, string airplayName);


        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkRecvCmd1Byui(IntPtr instance, string deviceInfo);

        /// <summary>
        /// recvCallback is converted to a function pointer. If the native side stores it for use
        /// after this call returns, the caller must keep a reference to the delegate for that whole
        /// period.
        /// </summary>
        [DllImport("XTunnelSMLink.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int SdkRecvCmdByUI(IntPtr instance, int cmd, string data,RecvCmdByUIReCall recvCallback);


    }
}
