/*
 * Singleton window that listens for socket messages and acts on two commands. Command 100 restores
 * the minimized main window. Command 101 does the same, then collects a name into a shared list.
 * The first name of a batch schedules a callback on the UI thread one second later. That callback
 * takes the whole batch and either sends it through LudpService and SendFileCmd or passes it to
 * SetMouseRight, depending on VisibilityWifiConnect.
 */
using ValvaTo.Helper.Log;
using ValvaTo.Helper.Sockket;
using ValvaTo.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ValvaTo
{
    /// <summary>
    /// Interaction logic for MsgWnd.xaml
    /// </summary>
    public partial class MsgWnd : Window
    {
        /// <summary>
        /// This is created when the type is first used, which also starts the socket through the
        /// constructor.
        /// </summary>
        private static MsgWnd instance = new MsgWnd();

        /// <summary>
        /// Names gathered from command 101 messages into one batch; the delayed UI callback shares
        /// this list, so every access takes a lock on it.
        /// </summary>
        private static List<string> nameList = new List<string>();

        public static MsgWnd Instance
        {
            get
            {
                return instance;
            }
        }

        public MsgWnd()
        {
            this.InitializeComponent();
            SocketServer.EventReceiveInfo += SocketServer_EventReceiveInfo;
            SocketServer.InitSocket();
        }

        private void SocketServer_EventReceiveInfo(object? sender, SocketMsgInfo e)
        {
            switch (e.Cmd)
            {
                case 100:
                    //激活,将最小化的主窗口恢复到前台
                    Application.Current?.Dispatcher.Invoke(() =>
                    {
                        // Only a minimized window is restored; a window that is merely behind
                        // others is left as it is.
                        if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                        {
                            // Topmost is set around Activate to bring the window to the front,
                            // then cleared so it does not stay above other windows.
                            ServiceSystem.MainView.Topmost = true;
                            ServiceSystem.MainView.Activate();
                            ServiceSystem.MainView.Topmost = false;
                            ServiceSystem.MainView.WindowState = WindowState.Normal;
                        }
                    });
                    break;

                case 101:
                    Application.Current?.Dispatcher.Invoke(() =>
                    {
                        if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                        {
                            ServiceSystem.MainView.Topmost = true;
                            ServiceSystem.MainView.Activate();
                            ServiceSystem.MainView.Topmost = false;
                            ServiceSystem.MainView.WindowState = WindowState.Normal;
                        }
                    });
                    // The payload is a JSON string array, and its first element is the name added
                    // to the batch.
                    var msg = JsonHelper.FromJson<string[]>(e.Msg, null);
                    lock (nameList)
                    {
                        // Duplicate names are skipped, so A, B, A arriving within one batch yields
                        // [A, B].
                        if (!nameList.Contains(msg[0]))
                        {
                            nameList.Add(msg[0]);
                        }
                        // Only the message that adds the first name of a batch acts; later names
                        // just join the list until it is emptied.
                        if (nameList.Count == 1)
                        {
                            if (MainViewModel.Instance.TaskModel.IsVisible)
                            {
                                //传输窗口打开中,toast弹窗提示
                                MainViewModel.Instance.TransFileTost();
                                // Clearing here discards the name, so the next message starts a
                                // new batch.
                                nameList.Clear();
                            }
                            else
                            {
                                Task.Run(() =>
                                {
                                    // The one-second wait lets further names arrive before the
                                    // batch is taken.
                                    Thread.Sleep(1000);
                                    Application.Current?.Dispatcher.Invoke(() =>
                                    {
                                        // The batch is taken under the lock, since names still
                                        // arrive on the socket thread.
                                        string[] names;
                                        lock (nameList)
                                        {
                                            names = nameList.ToArray();
                                            nameList.Clear();
                                        }
                                        if (MainViewModel.Instance.VisibilityWifiConnect)
                                        {
                                            LudpService.Instance.ActionC1000("3", !MainViewModel.Instance.VisibilityCosting ? "1" : "2");
                                            MainViewModel.Instance.SendFileCmd(MainViewModel.Instance.SelectItem, names);
                                        }
                                        else
                                        {
                                            MainViewModel.Instance.SetMouseRight(names);
                                        }
                                    });
                                });
                            }
                        }
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
