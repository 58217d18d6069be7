using System.Windows;
using ValvaTo.Helper.Log;
using ValvaTo.Helper.Sockket;
using ValvaTo.Services;

namespace ValvaTo
{
    /// <summary>
    /// The start: one instance a user; a second start hands its command line to the first and ends.
    /// </summary>
    public partial class App : Application
    {
        private const string MsgServerIp = "127.0.0.1";
        private const int MsgServerPort = 40101;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var client = new SocketClient();
            client.Connecting(MsgServerIp, MsgServerPort);
            if (client.IsConnect)
            {
                // 已有实例在运行：无参数时激活它，有参数时把文件路径交给它
                if (e.Args.Length == 0)
                {
                    client.SendMsg(100, "");
                }
                else
                {
                    // MsgWnd 每条消息只读一个路径，一秒内到达的路径合并发送
                    foreach (var path in e.Args)
                    {
                        // SendMsg 每条消息后关闭连接，下一条前重新连接
                        if (!client.IsConnect) client.Connecting(MsgServerIp, MsgServerPort);
                        client.SendMsg(101, JsonHelper.ToJson(new[] { path }));
                    }
                }
                Shutdown();
                return;
            }

            LogHelper.Info("程序启动");
            // MsgWnd 启动本机消息服务
            _ = MsgWnd.Instance;
            ServiceJson.Init();
            AppService.Instance.CheckAccount();

            var mainView = new MainView();
            ServiceSystem.MainView = mainView;
            MainWindow = mainView;
            mainView.Show();
        }
    }
}
