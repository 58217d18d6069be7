/*
 * Hosts a window whose code-behind only hands the native window handle behind costPanel to
 * FreelinkService.hWnd.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Application = System.Windows.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// CostScreenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostScreenWindow : Window
    {
        public CostScreenWindow()
        {
            InitializeComponent();

            // The HwndSource does not exist until SourceInitialized, so the handle can't be read
            // in the constructor.
            SourceInitialized += Window_SourceInitialized;
        }

        private void Window_SourceInitialized(object sender, EventArgs ea)
        {
            HwndSource hw = PresentationSource.FromVisual(costPanel) as HwndSource;
            FreelinkService.hWnd = hw!.Handle;
        }
    }
}
