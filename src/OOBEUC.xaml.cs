/*
 * A first-start guide control whose buttons only raise events for its host: minimize and close
 * pass straight through, while start calls ServiceJson.SetOOBE and then raises EventPageExit; an
 * event with no subscriber does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// The guide shown at the first start; leaving it records that it was seen.
    /// </summary>
    public partial class OOBEUC : UserControl
    {
        public event EventHandler<object> EventWindowMin;
        public event EventHandler<object> EventWindowClose;
        public event EventHandler<object> EventPageExit;

        public OOBEUC()
        {
            InitializeComponent();
        }

        private void ButtonMin_Click(object sender, RoutedEventArgs e)
        {
            EventWindowMin?.Invoke(this, e);
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            EventWindowClose?.Invoke(this, e);
        }

        private void ButtonStart_Click(object sender, RoutedEventArgs e)
        {
            // Runs before the host hears of the exit, so if this call throws, EventPageExit is
            // never raised.
            ServiceJson.SetOOBE();
            EventPageExit?.Invoke(this, e);
        }
    }
}
