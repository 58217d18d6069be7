/*
 * Full-window overlay showing a Wi-Fi QR code with the SSID and password passed in. The
 * constructor sizes the window to the main view's mainGrid and centres it over that owner. The QR
 * image is built in Loaded from the stored credentials through QRCoderHelper, with an icon from
 * the application's Resource folder, then turned into an image source. Clicking the grid or the
 * confirm button closes it.
 */
using ValvaTo.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogHotspot.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogHotspot : Window
    {
        private string _ssid;
        private string _password;

        public WindowDialogHotspot(string ssid, string password)
        {
            InitializeComponent();
            this.Owner = ServiceSystem.MainView;
            // Needs MainView to hold a Grid named mainGrid that has already been laid out.
            // ActualHeight and ActualWidth are 0 before layout, and a missing element leaves grid
            // null.
            var grid = ServiceSystem.MainView.FindName("mainGrid") as Grid;
            this.Height = grid.ActualHeight;
            this.Width = grid.ActualWidth;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar=false; 
            _ssid = ssid;
            _password = password;
            Loaded += WindowDialogHotspot_Loaded;
        }

        private void WindowDialogHotspot_Loaded(object sender, RoutedEventArgs e)
        {
            // Wi-Fi QR payload with fixed WPA2 security; '\', ';', ',', ':' and '"' in the SSID
            // or password are escaped with a backslash so the scanner reads them as they are.
            string Escape(string text) => System.Text.RegularExpressions.Regex.Replace(text, @"[\\;,:""]", @"\$0");
            // Example: SSID "A;B" and password "p:1" give "WIFI:S:A\;B;P:p\:1;T:WPA2;".
            var content = $"WIFI:S:{Escape(_ssid)};P:{Escape(_password)};T:WPA2;";
            var LogoPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Resource\\Images\\icon_QR_88.png";
            var bitmap = QRCoderHelper.CreateQRCode(content, 312, 312, LogoPath);
            var bmpImage = QRCoderHelper.BitmapToImageSource(bitmap);
            this.image.Source = bmpImage;
            this.tbSSID.Text = $"电脑热点：{_ssid}";
            this.tbPassword.Text = $"密码：{_password}";
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Confirm reuses the grid click handler; passing nulls works because that handler
            // ignores its arguments.
            Grid_MouseLeftButtonDown(null,null);
        }
    }
}
