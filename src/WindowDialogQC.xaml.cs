/*
 * Shows an owned window sized to the main view's grid and centred over it. A left click on its
 * grid closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo
{
    /// <summary>
    /// WindowDialogQC.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogQC : Window
    {
        public WindowDialogQC()
        {
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            Owner = ServiceSystem.MainView;
            // Requires a laid-out Grid named mainGrid. If the grid is missing, gd is null, and
            // before layout its ActualHeight and ActualWidth are 0.
            Grid gd = ServiceSystem.MainView.FindName("mainGrid") as Grid;
            Height = gd.ActualHeight;
            Width = gd.ActualWidth;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar  = false;
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
