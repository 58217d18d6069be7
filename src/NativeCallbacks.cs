/*
 * Declares the cdecl callback signatures native code uses to push BLE commands, BLE data, UI
 * commands, user socket data and JSON messages into managed code. It also defines the message id
 * and log level codes. Each delegate instance handed to native code must stay referenced for as
 * long as native code may call it, or the garbage collector can reclaim it.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaTo
{
    /// <summary>
    /// RecvBleCmd and RecvBleData share a signature but are distinct delegate types, so one cannot
    /// be passed where the other is expected without wrapping.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void RecvBleCmd(int cmd, IntPtr data, int len);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void RecvBleData(int cmd, IntPtr data, int len);

    /// <summary>
    /// With CharSet.Unicode, the string is read as UTF-16 from native memory into a new managed
    /// string before the handler runs.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void RecvCmdByUIReCall(int cmd, string data, int lenght);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void RecvUserData(IntPtr data, int len, int socketId);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void ResponseMsg(string jsonData, int len);

    /// <summary>
    /// Values are explicit and grouped into ranges with gaps: 0 to 64, 253 to 261 and 1001 to 1007.
    /// A new member must take an unused number, and an integer outside these names maps to no
    /// member.
    /// </summary>
    public enum MSG_ID
    {
        None = 0,
        Device_Init = 1,
        Device_watcher = 2,
        Device_Exit = 5,
        Device_Lock = 13,
        Device_Brightness = 14,
        Device_AudioChange = 18,
        Device_Init_airplay = 20,
        Device_Stop_watcher = 22,
        Device_Pair = 23,
        Device_Pair_OK = 24,
        Device_Pair_ERROR = 25,
        Device_Refuse = 26,
        Device_Connect = 27,
        Device_Hid_SUCCESSED = 28,
        Device_Hid_DISCONNECT = 29,
        Device_A2dp_SUCCESSED = 30,
        Device_A2dp_DISCONNECT = 31,
        Phone_Call_State = 32,
        Server_Airplay_Size = 33,
        Server_Airplay_Decoder = 34,
        Server_Airplay_playStream = 35,
        Server_Airplay_stopStream = 36,
        Server_Airplay_playReCall = 37,
        Server_Airplay_diconnect = 38,
        Server_Airplay_connect = 39,
        Server_Airplay_Lock = 40,
        Server_Airplay_UnLock = 41,
        Device_BluetoothWifi_State = 42,
        Android_Video_Size = 43,
        Device_Bluetooth_list = 44,
        Bluetooth_Mac = 45,
        Bluetooth_Remove_error = 46,
        Device_FileTransfer = 47,
        Device_BluetoothOff = 48,
        Android_Video_Decoder = 49,
        Device_Mirror_Start = 50,
        Device_FileTransfe_Start = 51,
        Device_Port = 52,
        Disconnect_Ok = 53,
        Device_Hid_RECONNECT = 54,
        Wifi_CONNECT = 55,
        Diconnect_mirror = 56,
        Show_PairDevice = 57,
        PairDevice_Check = 58,
        A2dpSnk_loss = 59,
        Watcher_error = 60,
        RequestHidCtrol = 61,
        ClientVersionCheck = 62,
        PhoneClientVersion = 63,
        PhoneConnectDirect = 64,
        Socket_Active_OK = 253,
        Socket_Active_Error = 254,
        Socket_Disconnect = 255,
        Start_mirror = 256,
        Device_WifiDirector_State = 257,
        Device_BluetoothAdvertising_State = 258,
        Stop_Advertise = 259,
        Device_BluetoothGap_State = 260,
        NetShare_State = 261,
        Device_Pair_Cancel = 1001,
        Device_Cost_Cancel = 1002,
        Device_Socket_Begin = 1003,
        Device_Pair_Error = 1004,
        Device_Pair_OK_PCStart = 1005,
        Device_Cost_TimeOut = 1006,
        Device_Socket_DisEnabled = 1007,
    }

    /// <summary>
    /// Numbered 0 to 3 with info lowest, so a check such as level &gt;= logLevel.warning passes
    /// only warning and error.
    /// </summary>
    internal enum logLevel
    {
        info = 0,
        debug = 1,
        warning = 2,
        error = 3,
    }
}
