/*
 * Shows a small notice pinned near the top-left corner of its owner window, moved again whenever
 * the owner moves, bound to the shared MainViewModel and closed by its close button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// CostA2dpMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostA2dpMsg : Window
    {
        public CostA2dpMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            owner.LocationChanged += Owner_LocationChanged;
            SyncPosition();
        }
        public void SyncPosition()
        {
            // Positioning is skipped while the owner is 76 pixels tall or less. An owner at Left
            // 100 and Top 200 puts the notice at 108, 246.
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + 8;
                Top = Owner.Top + 38 + 8;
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
