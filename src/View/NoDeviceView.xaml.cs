/*
 * Window that only loads its XAML layout and closes itself when its button is clicked.
 */
using System.Windows;

namespace ValvaTo.View
{
    /// <summary>
    /// NoDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class NoDeviceView : Window
    {
        public NoDeviceView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
