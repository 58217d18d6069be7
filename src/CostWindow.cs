using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// A window that shows a phone's screen; IndicatorWnd keeps itself to its shape.
    /// </summary>
    public class CostWindow : Window
    {
        /// <summary>
        /// The phone screen's width over its height.
        /// </summary>
        public double phoneRatio = 9d / 16d;
    }
}
