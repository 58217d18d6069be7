/*
 * Shows a QR-code login dialog owned by, and centered over, the main window, sized to its
 * mainGrid. The given content is rendered as a 312 by 312 QR bitmap with a logo from the
 * application folder. Clicking the grid closes the dialog, and CloseSafe closes it from any
 * thread.
 */
using ValvaTo.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Window = System.Windows.Window;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogUserLogin.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogUserLogin : Window
    {
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="qrCodeContent">二维码内容</param>
		public WindowDialogUserLogin(string qrCodeContent)
        {
            InitializeComponent();
            this.DataContext= MainViewModel.Instance;
			this.Owner = ServiceSystem.MainView;
			// mainGrid must exist or the cast yields null and the next line throws. Before layout,
			// its ActualHeight and ActualWidth are 0.
			var mainGrid=ServiceSystem.MainView.FindName("mainGrid") as Grid;
			this.Height = mainGrid.ActualHeight;
			this.Width = mainGrid.ActualWidth;
            this.WindowStartupLocation=WindowStartupLocation.CenterOwner;
			this.ShowInTaskbar = false;
            string qrcodeContent = qrCodeContent;
            
			// 创建二维码图片，可以设置logo图片（logoImagePath不为空就是自定义logo图片否则使用程序默认logo图片）无logo图片直接传空值
			string logopath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase+@"Resource\Images\icon_QR_88.png";
			System.Drawing.Bitmap bitmap = QRCoderHelper.CreateQRCode(qrcodeContent, 312, 312, logopath);
            BitmapImage source = QRCoderHelper.BitmapToImageSource(bitmap);
            image.Source = source;
        }

        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        public void CloseSafe()
        {
            // On the UI thread the dialog closes at once. From other threads the close is queued,
            // so it may not have happened when CloseSafe returns.
            if(this.Dispatcher.CheckAccess())
            {
                this.Close();
            }
            else
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    this.Close();
                });
            }
        }
    }
}
