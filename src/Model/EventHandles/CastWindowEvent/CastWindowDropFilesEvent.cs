/*
 * Carries the dropped files as a list of strings, possibly null.
 */
using System.Collections.Generic;

namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    public class CastWindowDropFilesEvent
    {
        public List<string> Files { get; set; }
    }
}
