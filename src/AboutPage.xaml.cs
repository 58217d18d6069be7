/*
 * About screen that shares the settings view model singleton as its data context and writes the
 * app version into tbVersion once loaded. Its back controls return to a new SettingsPage through
 * MainViewModel.ShowSetPage with index 1, and its three link handlers open addresses held by
 * AppService outside the app.
 */
using ValvaTo.Services;
using ValvaTo.ViewModel.Settings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo
{
    /// <summary>
    /// AboutPage.xaml 的交互逻辑
    /// </summary>
    public partial class AboutPage : UserControl
    {
        public AboutPage()
        {
            InitializeComponent();
            this.DataContext = SettingsPageViewModel.Instance;
            this.Loaded += AboutPage_Loaded;
        }

        private void AboutPage_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on every Loaded, so the text is written again each time the page enters
            // the visual tree.
            tbVersion.Text = "Version " + AppService.Instance.GetAppVersion();
        }

        private void ButtonImage_Click_Back(object sender, RoutedEventArgs e)
        {
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new SettingsPage()));
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new SettingsPage()));
        }

        private void TextBlockGov_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // UseShellExecute lets the shell open the address with its default handler, and
            // Handled stops the press from routing further.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(AppService.GovUrl) { UseShellExecute = true });
            e.Handled = true;
        }

        private void TextBlockEula_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Close only releases this Process object's resources; the started explorer process
            // keeps running.
            System.Diagnostics.Process.Start("explorer.exe", AppService.EULAUrl).Close();
        }

        private void TextBlockPrivacy_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", AppService.PrivacyUrl).Close();
        }
    }
}
