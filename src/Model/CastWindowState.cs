/*
 * Holds the cast window's style, its Windows Forms state, separate size and position for
 * horizontal and vertical layouts, and initial and source dimensions. The constructor sets only
 * the window state, to Normal; both WindowSize objects start null.
 */
using System.Windows.Forms;

namespace ValvaTo.Model
{
    public class CastWindowState
    {
        public CastWindowState()
        {
            CurrentWindowState = FormWindowState.Normal;
        }
        public WindowStyle WindowStyle { get; set; }
        public FormWindowState CurrentWindowState { get; set; }
        public WindowSize HorizontalWindowSize { get; set; }
        public WindowSize VerticalWindowSize { get; set; }
        public int InitHeight { get; set; }
        public int InitWidth { get; set; }
        //
        // 摘要:
        //     设备原始的高
        public int OriginalHeight { get; set; }
        //
        // 摘要:
        //     设备原始的宽
        public int OriginalWidth { get; set; }
    }

    public class WindowSize
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
    }
}
