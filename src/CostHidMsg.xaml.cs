/*
 * Shows a notice centred horizontally over its owner and moved with it, with a vertical offset
 * chosen by MainViewModel's IsPaire flag, and closes on its close button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// CostHidMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostHidMsg : Window
    {
        public CostHidMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            owner.LocationChanged += Owner_LocationChanged;
            // The owner lets go of a closed notice, so it is freed and no longer moved.
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            SyncPosition();
        }
        public void SyncPosition()
        {
            // Nothing moves while the owner is 76 pixels tall or less.
            if (Owner.ActualHeight > 76)
            {
                // When paired, the notice sits 134 pixels above the owner's bottom (38 + 8 + 88).
                // Otherwise it sits 380 pixels above (38 + 8 + 334). An owner width of 400 and a
                // notice width of 300 set Left to the owner's Left + 50.
                if (MainViewModel.Instance.IsPaire)
                {
                    Left = Owner.Left + ((Owner.ActualWidth - Width) / 2);
                    Top = Owner.Top + ((Owner.Height) - 38 - 8 - 88);
                }
                else
                {
                    Left = Owner.Left + ((Owner.ActualWidth - Width) / 2);
                    Top = Owner.Top + ((Owner.Height) - 38 - 8 - 334);
                }
            }
        }
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            SyncPosition();
        }
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
