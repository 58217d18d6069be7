/*
 * Shows a dismissible panel that says why reverse control is unavailable. It picks the message on
 * Loaded from two values on the shared MainViewModel instance.
 */
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json.Linq;
using ValvaTo.Model.EventHandles;
using ValvaTo.View.Dialog;
using System.Windows;
using System.Windows.Controls;
using Window = System.Windows.Window;

namespace ValvaTo.View.CastRemindView
{
    /// <summary>
    /// CastBLEView.xaml 的交互逻辑
    /// </summary>
    public partial class CastBLEView : UserControl
    {
        public CastBLEView()
        {
            InitializeComponent();
            this.Loaded += CastBLEView_Loaded;
        }

        private void CastBLEView_Loaded(object sender, RoutedEventArgs e)
        {
            // DriverState true selects the low-Bluetooth-version text. Otherwise a BleSurpportType
            // of -2 selects the unsupported-system text, and any other value selects the
            // driver-not-installed text.
            if (MainViewModel.Instance.DriverState)
            {
                tbInfo.Text = "您的设备蓝牙版本过低，不支持反控功能";
            }
            else
            {
                if (MainViewModel.Instance.BleSurpportType == -2)
                {
                    tbInfo.Text = "您的电脑系统蓝牙不支持，无法开启反控功能";
                }
                else
                {
                    tbInfo.Text = "您的设备蓝牙驱动未安装，不支持反控功能";
                }
            }

        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }


    }
}
