/*
 * Shows a dialog bound to the shared MainViewModel. Its close button calls FreelinkService's
 * SdkAcceptConnect before closing the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// WindowDialogPairList.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogPairList : WindowShade
    {
        public WindowDialogPairList()
        {
            InitializeComponent();
            this.DataContext = MainViewModel.Instance;
            Closed += WindowDialogPairList_Closed;
        }

        private void WindowDialogPairList_Closed(object sender, EventArgs e)
        {
            CloseShowShade();
        }

        /// <summary>
        /// Every close path runs CloseShowShade through the Closed handler. Only this button also
        /// calls SdkAcceptConnect(0, ""), and it does so before Close.
        /// </summary>
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            FreelinkService.Instance.SdkAcceptConnect(0, "");
            this.Close();
        }
    }
}
