using System;
using System.Runtime.InteropServices;

namespace ValvaTo.Helper
{
    /// <summary>
    /// Win32 and DWM calls of the windows: their styles, shadow and place in the taskbar, and the
    /// screen's physical size.
    /// </summary>
    public static class WindowsAPIHelper
    {
        public const int CS_DROPSHADOW = 0x00020000;
        public const int HTCAPTION = 0x2;
        private const int DESKTOPVERTRES = 117;
        private const int DESKTOPHORZRES = 118;

        public enum GWL
        {
            ExStyle = GetWindowLongFields.GWL_EXSTYLE,
        }

        public enum ExtendedWindowStyles
        {
            WS_EX_TOOLWINDOW = Helper.ExtendedWindowStyles.WS_EX_TOOLWINDOW,
            WS_EX_APPWINDOW = Helper.ExtendedWindowStyles.WS_EX_APPWINDOW,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MARGINS
        {
            public int leftWidth;
            public int rightWidth;
            public int topHeight;
            public int bottomHeight;
        }

        [DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(ref int pfEnabled);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// The window leaves the taskbar and Alt+Tab.
        /// </summary>
        public static void HideInTaskBarAndAltTab(IntPtr hWnd)
        {
            long style = GetWindowLong(hWnd, (int)GWL.ExStyle).ToInt64();
            style = (style | (int)ExtendedWindowStyles.WS_EX_TOOLWINDOW) & ~(long)ExtendedWindowStyles.WS_EX_APPWINDOW;
            SetWindowLong(hWnd, (int)GWL.ExStyle, new IntPtr(style));
        }

        /// <summary>
        /// The window shows in the taskbar and Alt+Tab.
        /// </summary>
        public static void ShowInTaskBarAndAltTab(IntPtr hWnd)
        {
            long style = GetWindowLong(hWnd, (int)GWL.ExStyle).ToInt64();
            style = (style | (int)ExtendedWindowStyles.WS_EX_APPWINDOW) & ~(long)ExtendedWindowStyles.WS_EX_TOOLWINDOW;
            SetWindowLong(hWnd, (int)GWL.ExStyle, new IntPtr(style));
        }

        /// <summary>
        /// The primary screen's size in physical pixels, scaling aside; (0, 0) where there is no
        /// Windows screen to ask.
        /// </summary>
        public static (int, int) GetActualPyhical()
        {
            try
            {
                var hdc = GetDC(IntPtr.Zero);
                var size = (GetDeviceCaps(hdc, DESKTOPHORZRES), GetDeviceCaps(hdc, DESKTOPVERTRES));
                ReleaseDC(IntPtr.Zero, hdc);
                return size;
            }
            catch (DllNotFoundException)
            {
                return (0, 0);
            }
        }
    }
}
