/*
 * Mirrors Win32 point, window-position, resize-edge, show-command and window-message values for
 * interop and window-procedure code. The structs rely on C#'s default sequential layout to match
 * native field order. Several enum members are aliases that share one value, which matters
 * wherever the names are switched on or printed.
 */
using System;

namespace ValvaTo
{
    public struct POINT
    {
        public int X;
        public int Y;
    }

    internal struct Win32Point
    {
        public int X;
        public int Y;
    }

    /// <summary>
    /// Field order matches the native WINDOWPOS that WM_WINDOWPOSCHANGING and WM_WINDOWPOSCHANGED
    /// carry through lParam, so reordering the fields breaks reading it.
    /// </summary>
    internal struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndInsertAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public int flags;
    }

    /// <summary>
    /// Values equal the Win32 WMSZ_ edge codes 1 to 8.
    /// </summary>
    public enum ResizeDirection
    {
        Left = 1,
        Right = 2,
        Top = 3,
        TopLeft = 4,
        TopRight = 5,
        Bottom = 6,
        BottomLeft = 7,
        BottomRight = 8,
    }

    /// <summary>
    /// SW_NORMAL, SW_MAXIMIZE and SW_MAX alias SW_SHOWNORMAL, SW_SHOWMAXIMIZED and
    /// SW_FORCEMINIMIZE, so ToString on such a value may print either name.
    /// </summary>
    public enum ShowCommands
    {
        SW_HIDE = 0,
        SW_SHOWNORMAL = 1,
        SW_NORMAL = 1,
        SW_SHOWMINIMIZED = 2,
        SW_SHOWMAXIMIZED = 3,
        SW_MAXIMIZE = 3,
        SW_SHOWNOACTIVATE = 4,
        SW_SHOW = 5,
        SW_MINIMIZE = 6,
        SW_SHOWMINNOACTIVE = 7,
        SW_SHOWNA = 8,
        SW_RESTORE = 9,
        SW_SHOWDEFAULT = 10,
        SW_FORCEMINIMIZE = 11,
        SW_MAX = 11,
    }

    public enum WinMsg : uint
    {
        WM_APP = 0x8000,
        WM_LBUTTONDOWN = 0x0201,
        WM_MOUSEMOVE = 0x0200,
        WM_DESTROY = 0x0002,
        WM_NCMOUSEMOVE = 0x00A0,
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCCALCSIZE = 0x0083,
        WM_NCHITTEST = 0x0084,
        WM_NCPAINT = 0x0085,
        WM_SETCURSOR = 0x0020,
        WM_SIZE = 0x0005,
        WM_SIZING = 0x0214,
        WM_SYSCOMMAND = 0x0112,
        WM_MOVING = 0x0216,
        WM_MOVE = 0x0003,
        WM_DWMCOMPOSITIONCHANGED = 0x031E,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_KEYDOWN = 0x0100,
        WM_KEYUP = 0x0101,
        WM_SHOWWINDOW = 0x0018,
        WM_DISPLAYCHANGE = 0x007E,
        WM_WTSSESSION_CHANGE = 0x02B1,
        WM_MOUSELEAVE = 0x02A3,
        WM_ACTIVATE = 0x0006,
        WM_PAINT = 0x000F,
        WM_CLOSE = 0x0010,
        WM_ERASEBKGND = 0x0014,
        WM_CREATE = 0x0001,
        WM_MOUSEACTIVATE = 0x0021,
        WM_APPCOMMAND = 0x0319,
        WM_INPUT = 0x00FF,
        WM_DEVICECHANGE = 0x0219,
        /// <summary>
        /// These two are WM_SYSCOMMAND wParam values, not message ids, and Win32 requires masking
        /// wParam with 0xFFF0 before comparing them.
        /// </summary>
        SC_SCREENSAVE = 0xF140,
        SC_MONITORPOWER = 0xF170,
        WM_WINDOWPOSCHANGING = 0x0046,
        WM_WINDOWPOSCHANGED = 0x0047,
        WM_COPYDATA = 0x004A,
        WM_SYSCHAR = 0x0106,
        WM_COMMAND = 0x0111,
        WM_MBUTTONDOWN = 0x0207,
        WM_MBUTTONUP = 0x0208,
        WM_LBUTTONUP = 0x0202,
        WM_RBUTTONDOWN = 0x0204,
        WM_RBUTTONUP = 0x0205,
        WM_MOUSEWHEEL = 0x020A,
        WM_MOUSEHOVER = 0x02A1,
        WM_XBUTTONDOWN = 0x020B,
        WM_XBUTTONUP = 0x020C,
        WM_USER = 0x0400,
        WM_COPYGLOBALDATA = 0x0049,
        WM_DROPFILES = 0x0233,
        /// <summary>
        /// WM_Taskbar_Close shares 0x0112 with WM_SYSCOMMAND, and WM_ExitFormMsg shares 0x0400 with
        /// WM_USER, so a switch over WinMsg cannot list both names of a pair.
        /// </summary>
        WM_Taskbar_Close = 0x0112,
        WM_ExitFormMsg = 0x0400,
        WM_CHAR = 0x0102,
        WM_POWERBROADCAST = 0x0218,
    }
}
