/*
 * Code-behind for the page shown before and during a cast. It sends dropped or picked files to the
 * selected device, starts or stops casting this PC to a TV, asks a phone to mirror its screen, and
 * shows or hides its buttons to match the connected device. User actions go through
 * MainViewModel.Instance and the weak messenger. The Receive methods, registered in the
 * constructor, react to connect and cast-stop messages by switching visibilities on the UI thread.
 * castQuality is shared state: the generated radio buttons write it and btnTV_Click reads it.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Model.Capture;
using ValvaTo.Model.EventHandles;
using ValvaTo.Model.EventHandles.CastDesktopEvent;
using ValvaTo.Model.EventHandles.CastWindowEvent;
using ValvaTo.Model.EventHandles.CmdEvent;
using ValvaTo.Services;
using ValvaTo.View.CastDesktop;
using ValvaTo.ViewModel.CastDesktop;

namespace ValvaTo.View
{

    /// <summary>
    /// PrepareCastView.xaml 的交互逻辑
    /// </summary>
    public partial class PrepareCastView : UserControl
        , IRecipient<BeginCastDesktopEvent>
        , IRecipient<StopCastFromTVEvent>
        , IRecipient<StopPCCastEvent>
        , IRecipient<ConnectToDeviceEvent>
        , IRecipient<Android_Video_Size_Event>
        , IRecipient<CastExitEvent>
        , IRecipient<StopCastFromFlowDestEvent>
        , IRecipient<StopCaptureDesktopByPhoneEvent>
    {
        /// <summary>
        /// Holds the floating window created in Receive(BeginCastDesktopEvent); each such message
        /// assigns a newly built window to it.
        /// </summary>
        private CastDesktopView? castDesktopView;

        /// <summary>
        /// The quality the next cast to a TV takes, chosen under cbCastQuality.
        /// </summary>
        private CaptureQuality castQuality = CaptureQuality.High;

        public PrepareCastView()
        {
            InitializeComponent();
            // Builds one radio button per CaptureQuality value, so a new enum member appears as a
            // choice without XAML changes. The button equal to the default High starts checked.
            foreach (var quality in Enum.GetValues<CaptureQuality>())
            {
                var radio = new RadioButton { Content = quality.ToString(), IsChecked = quality == castQuality };
                // foreach gives each pass its own quality variable, so every handler stores its
                // own value. It also unchecks cbCastQuality once a choice is made.
                radio.Checked += (s, e) =>
                {
                    castQuality = quality;
                    cbCastQuality.IsChecked = false;
                };
                GroupRadioButton.Children.Add(radio);
            }

            // RegisterAll subscribes this page to every IRecipient<T> message it implements. The
            // messenger holds it by a weak reference.
            WeakReferenceMessenger.Default.RegisterAll(this);
        }


        /// <summary>
        /// Hover uses the same blue border that borderDrop_DragOver sets. MouseLeave restores the
        /// idle colour that Border_DragLeave and File_Drop also use.
        /// </summary>
        private void gridFileBG_MouseEnter(object sender, MouseEventArgs e)
        {
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#335EFF"));
        }

        private void gridFileBG_MouseLeave(object sender, MouseEventArgs e)
        {
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C3D0FF"));
        }

        /// <summary>
        /// Sends dropped files to the selected device. While the transfer task panel is still
        /// visible, a new drop only shows a toast. A null payload, or a drop holding a folder, ends
        /// with a message. Any exception is logged and not rethrown.
        /// </summary>
        private void File_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (MainViewModel.Instance.TaskModel.IsVisible)
                {
                    MainViewModel.Instance.TransFileTost();
                    return;
                }
                bool isFile = false;
                bool isFolder = false;

                string[]? files = (string[]?)e.Data.GetData(DataFormats.FileDrop);
                if (files == null)
                {
                    MainViewModel.Instance.SetTostMsg("请正确选择文件");
                    return;
                }

                for (int i = 0; i < files.Length; i++)
                {
                    // GetAttributes throws for a path that does not exist; the catch logs it and
                    // the finally block still resets the drop area.
                    string pathName = files.GetValue(i)!.ToString()!;
                    //如果选择了文件夹
                    if ((File.GetAttributes(pathName) & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        isFolder = true;
                    }
                    else
                    {
                        isFile = true;
                    }
                }

                // Checked after the loop, so a single folder anywhere in a mixed drop rejects the
                // whole drop.
                if (isFolder)
                {
                    MainViewModel.Instance.SetTostMsg("发送文件不支持文件夹");
                    return;
                }

                // The report call passes "2" as its first argument, and "2" or "1" depending on
                // VisibilityCosting. It runs before the file list is built, so it is made even
                // when nothing ends up being sent.
                LudpService.Instance.ActionC1000("2", MainViewModel.Instance.VisibilityCosting == true ? "2" : "1");

                long fileSize = 0;
                // fileSize is filled by reference; an empty or null list ends the drop without
                // sending.
                List<string>? list = FilePropertyHelper.GetFileList(files.ToList(), ref fileSize);
                if (list == null || list.Count == 0)
                {
                    return;
                }

                // The dropped array itself is passed on, not list; list only decides whether
                // sending goes ahead.
                MainViewModel.Instance.SendFileCmd(MainViewModel.Instance.SelectItem, files);
            }
            catch (Exception exp)
            {
                LogHelper.Error("文件传输异常： " + exp.Message);
            }
            finally
            {
                // Puts back the idle look that borderDrop_DragOver swapped out, whatever the drop
                // held; DragLeave does not fire after a drop, so it has to be done here.
                butUpFile.IsHitTestVisible = true;
                butUpFile.Content = "点击上传";
                textUpFile.Visibility = Visibility.Visible;
                borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C3D0FF"));
                imageUpload.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ValvaTo;component/Resource/Images/buttonUpload.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// While files hover over the drop area, five things change: the button stops taking
        /// clicks, it shows the drop prompt, the hint text hides, the border turns blue and the
        /// highlighted icon loads. Border_DragLeave and File_Drop's finally block each undo all
        /// five.
        /// </summary>
        private void borderDrop_DragOver(object sender, DragEventArgs e)
        {
            butUpFile.IsHitTestVisible = false;
            butUpFile.Content = "拖到此处发送文件";
            textUpFile.Visibility = Visibility.Hidden;
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#335EFF"));
            imageUpload.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ValvaTo;component/Resource/Images/buttonUploadH.png", UriKind.RelativeOrAbsolute));
        }

        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            butUpFile.IsHitTestVisible = true;
            butUpFile.Content = "点击上传";
            textUpFile.Visibility = Visibility.Visible;
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C3D0FF"));
            imageUpload.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/ValvaTo;component/Resource/Images/buttonUpload.png", UriKind.RelativeOrAbsolute));
        }


        /// <summary>
        /// The upload button picks the files as the cast window's file button does.
        /// </summary>
        private void butUpFile_Click(object sender, RoutedEventArgs e)
        {
            WeakReferenceMessenger.Default.Send(new ButtonTransfileClickEvent());
        }

        /// <summary>
        /// Leaves the connected device: a TV through its cast service, a phone through the SDK.
        /// </summary>
        private async void butSocketConnec_Click(object sender, RoutedEventArgs e)
        {
            // Other listeners are told before the disconnect, whichever path follows. A null
            // SelectItem takes the socket path, because null == true is false.
            WeakReferenceMessenger.Default.Send(new StopPCConnectFromPrepareWindowEvent());
            if (MainViewModel.Instance.SelectItem?.ConnectByCastService() == true)
            {
                await MainViewModel.Instance.DisconnectTV();
            }
            else
            {
                MainViewModel.Instance.ClostSocket();
            }
        }

        /// <summary>
        /// Casts this PC to the connected TV at the chosen quality, or stops the cast that runs.
        /// </summary>
        private async void btnTV_Click(object sender, RoutedEventArgs e)
        {
            // A null SelectItem counts as not casting, so the click goes to StartCastToTV.
            if (MainViewModel.Instance.SelectItem?.IsCasting == true)
            {
                MainViewModel.Instance.StopCastToTV();
                WeakReferenceMessenger.Default.Send(new StopCaptureDesktopByPrepareWindowEvent());
            }
            else
            {
                await MainViewModel.Instance.StartCastToTV(castQuality);
            }
        }

        /// <summary>
        /// Asks the connected phone to mirror its screen here.
        /// </summary>
        private void btnPhone_Click(object sender, RoutedEventArgs e)
        {
            // Newtonsoft turns a null SelectItem into the text "null", which is still passed to
            // StartMirror.
            FreelinkService.Instance.StartMirror(JsonConvert.SerializeObject(MainViewModel.Instance.SelectItem));
        }

        /// <summary>
        /// The phone's sound, here or on the phone, chosen as in the mirror window.
        /// </summary>
        private void tbutAudio_Click(object sender, RoutedEventArgs e)
        {
            WeakReferenceMessenger.Default.Send(new ShowCastAudioEvent());
        }

        /// <summary>
        /// An ended transfer is put away, which lets the next one start.
        /// </summary>
        private void ButtonCloseTask_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel.Instance.TaskModel.IsVisible = false;
        }

        /// <summary>
        /// BeginInvoke queues the window creation on the UI thread without waiting. Left is the
        /// work-area width minus 200, and Top is set to the window's own Height. For example, a
        /// 1920-wide work area and a 100-high window give Left 1720 and Top 100. The quality picker
        /// is hidden while the desktop cast runs.
        /// </summary>
        public void Receive(BeginCastDesktopEvent message)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                castDesktopView = new CastDesktopView();
                castDesktopView.Left = SystemParameters.WorkArea.Width - 200;
                castDesktopView.Top = castDesktopView.Height;
                castDesktopView.DataContext = new CastDesktopViewModel(message.FlowType);
                castDesktopView.Show();
                cbCastQuality.Visibility = Visibility.Hidden;
            });

        }


        /// <summary>
        /// This handler and the three other stop handlers below each bring back the quality picker
        /// that Receive(BeginCastDesktopEvent) hid.
        /// </summary>
        public void Receive(StopCastFromTVEvent message)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                cbCastQuality.Visibility = Visibility.Visible;
            });
        }

        public void Receive(StopPCCastEvent message)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                cbCastQuality.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Quality choice applies to TV and WindowsPC only; every other device type gets false.
        /// </summary>
        private bool ShowCastQuality(DeviceType deviceType)
        {
            if (deviceType == DeviceType.TV || deviceType == DeviceType.WindowsPC)
            {
                return true;
            }
            else 
                return false;
        }

        /// <summary>
        /// There are three branches but two layouts. TV or WindowsPC shows the quality picker and
        /// the TV button. Android and every other type show only the phone button. Each branch
        /// hides the audio toggle, which Receive(Android_Video_Size_Event) may show later.
        /// </summary>
        public void Receive(ConnectToDeviceEvent message)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                if (ShowCastQuality(message.DeviceType)) 
                {
                    cbCastQuality.Visibility = Visibility.Visible;
                    tbutAudio.Visibility = Visibility.Hidden;
                    btnPhone.Visibility = Visibility.Hidden;
                    btnTV.Visibility = Visibility.Visible;
                } 
                else if (message.DeviceType == DeviceType.Android)
                {
                    cbCastQuality.Visibility = Visibility.Hidden;
                    tbutAudio.Visibility = Visibility.Hidden;
                    btnPhone.Visibility = Visibility.Visible;
                    btnTV.Visibility = Visibility.Hidden;
                }
                else
                {
                    cbCastQuality.Visibility = Visibility.Hidden;
                    tbutAudio.Visibility = Visibility.Hidden;
                    btnPhone.Visibility = Visibility.Visible;
                    btnTV.Visibility = Visibility.Hidden;
                }


            });
        }

        /// <summary>
        /// The audio toggle follows ShowAudio on every size message, so a later message can hide it
        /// again.
        /// </summary>
        public void Receive(Android_Video_Size_Event message)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                if (message.ShowAudio)
                {
                    tbutAudio.Visibility = Visibility.Visible;
                }
                else
                {
                    tbutAudio.Visibility = Visibility.Hidden;
                }
            });
        }

        /// <summary>
        /// Uses this control's own Dispatcher, queued, where the other handlers use AppService's
        /// helper. A cast exit only hides the audio toggle.
        /// </summary>
        public void Receive(CastExitEvent message)
        {
            this.Dispatcher.BeginInvoke(() =>
            {
                tbutAudio.Visibility = Visibility.Hidden;
            });
        }

        public void Receive(StopCastFromFlowDestEvent message)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                cbCastQuality.Visibility = Visibility.Visible;
            });
        }

        public void Receive(StopCaptureDesktopByPhoneEvent message)
        {
            AppService.Instance.DispatcherInvoke(() =>
            {
                cbCastQuality.Visibility = Visibility.Visible;
            });
        }
    }
}
