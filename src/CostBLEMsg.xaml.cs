/*
 * Shows a notice near the bottom of its owner, centred horizontally, explaining why reverse
 * control over Bluetooth is unavailable. It follows the owner as it moves and picks its message
 * from MainViewModel state each time its visibility changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// CostBLEMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostBLEMsg : Window
    {
        public CostBLEMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            owner.LocationChanged += Owner_LocationChanged;
            SyncPosition();
            IsVisibleChanged += CostBLEMsg_IsVisibleChanged;
        }
        private void CostBLEMsg_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The checks are ordered, so DriverState wins over a BleSurpportType of -2. Any other
            // state falls through to the driver-not-installed message.
            if (MainViewModel.Instance.DriverState)
            {
                tbInfo.Text = "您的设备蓝牙版本过低，不支持反控功能";
                return;
            }
            if (MainViewModel.Instance.BleSurpportType == -2)
            {
                tbInfo.Text = "您的电脑系统蓝牙不支持，无法开启反控功能";
                return;
            }
            tbInfo.Text = "您的设备蓝牙驱动未安装，不支持反控功能";
        }
        public void SyncPosition()
        {
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + ((Owner.ActualWidth - Width) / 2);
                // The notice sits 134 pixels (38 + 8 + 88) above the owner's bottom edge. An owner
                // with Top 100 and Height 600 gives Top 566.
                Top = Owner.Top + ((Owner.Height) - 38 - 8 - 88);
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
