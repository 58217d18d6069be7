/*
 * Reports a window's top, left, height and width as integers, along with its native handle.
 */
using System;

namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    public class CastWindowPositionChangedEvent
    {
        public int Top { get; set; }
        public int Left { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public IntPtr CastWindowPtr { get; set; }
    }
}
