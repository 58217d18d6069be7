using System;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// A page for the main window to show (Type 1) or the request to close the page (Type 0).
    /// </summary>
    public class EventArgsSetItem : EventArgs
    {
        public EventArgsSetItem(int type, UserControl page)
        {
            Type = type;
            Page = page;
        }

        public int Type { get; }

        public UserControl Page { get; }
    }
}
