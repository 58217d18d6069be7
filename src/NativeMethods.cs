using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ValvaTo
{
    /// <summary>
    /// Win32 calls of the shell: starting a file, and taking files dropped on a window, also when
    /// the program runs elevated.
    /// </summary>
    public static class NativeMethods
    {
        public const int SC_CLOSE = 0xF060;

        private const uint WM_DROPFILES = 0x0233;
        private const uint WM_COPYDATA = 0x004A;
        private const uint WM_COPYGLOBALDATA = 0x0049;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern uint DragQueryFile(IntPtr hDrop, uint iFile, StringBuilder lpszFile, int cch);

        [DllImport("shell32.dll")]
        public static extern bool DragQueryPoint(IntPtr hDrop, out POINT lppt);

        [DllImport("shell32.dll")]
        public static extern void DragFinish(IntPtr hDrop);

        [DllImport("shell32.dll")]
        public static extern void DragAcceptFiles(IntPtr hwnd, bool fAccept);

        [DllImport("ole32.dll")]
        public static extern int RevokeDragDrop(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hwnd, uint message, ChangeFilterAction action, ref ChangeFilterStruct changeFilterStruct);

        /// <summary>
        /// Lets the messages of a file drop from a program that is not elevated reach the window.
        /// </summary>
        public static void ChangeMessageFilter(IntPtr hwnd)
        {
            foreach (uint message in new[] { WM_DROPFILES, WM_COPYDATA, WM_COPYGLOBALDATA })
            {
                var filter = new ChangeFilterStruct { CbSize = (uint)Marshal.SizeOf<ChangeFilterStruct>() };
                ChangeWindowMessageFilterEx(hwnd, message, ChangeFilterAction.MSGFLT_ALLOW, ref filter);
            }
        }
    }
}
