/*
 * Declares the cdecl callback signatures through which native capture code hands audio and desktop
 * video buffers, as a pointer plus a byte length, to managed code.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaTo.DllAPI.Capture
{
    /// <summary>
    /// A delegate instance passed to native code must stay referenced for as long as native code
    /// may still call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void ResponseAudio(IntPtr data, int len, bool inencode, IntPtr pCallbackArg);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public delegate void ResponseDeskVideo(IntPtr data, int len, ulong tiemsstamp, bool inencode, bool isKey, int mode, IntPtr pCallbackArg);
}
