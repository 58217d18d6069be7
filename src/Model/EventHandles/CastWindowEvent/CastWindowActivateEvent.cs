/*
 * Reports an activation flag together with a window's native handle.
 */
using System;

namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    public class CastWindowActivateEvent
    {
        public bool Activate { get; set; }
        public IntPtr CastWindowPtr { get; set; }
    }
}
