/*
 * Settings screen bound to the settings view model singleton. Its back controls call ShowSetPage
 * with index 0 and no page. Its About controls call it with index 1 and a new AboutPage, which is
 * the same index AboutPage uses to come back here.
 */
using ValvaTo.ViewModel.Settings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo
{
    /// <summary>
    /// SettingsPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsPage : UserControl
    {
        public SettingsPage()
        {
            InitializeComponent();
            this.DataContext = SettingsPageViewModel.Instance;
        }

        private void ButtonImage_Click_Back(object sender, RoutedEventArgs e)
        {
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(0, null));
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(0, null));
        }

        private void ButtonImage_Click_AboutPage(object sender, RoutedEventArgs e)
        {
            // A new AboutPage is built on each visit, so its Loaded handler sets the version
            // afresh.
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new AboutPage()));
        }

        private void TextBlockAbout_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new AboutPage()));
        }
    }
}
