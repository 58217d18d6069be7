/*
 * Full-window overlay of troubleshooting tips shown over the main view. On load it reads the first
 * SSID the machine is connected to through ManagedNativeWifi and writes it into the first tip. The
 * name is left blank when nothing is connected or the lookup throws. The second tip lists hotspot
 * checks chosen by the device type passed in: IOS and iPad get four items and a taller info
 * border, and every other type gets two. A left click on the grid closes the window.
 */
using ManagedNativeWifi;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// WindowDialogP2PRemind.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogP2PRemind : Window
    {
        private Enums.DeviceType currentDeviceType;

        public WindowDialogP2PRemind(Enums.DeviceType deviceType)
        {
            InitializeComponent();
            currentDeviceType = deviceType;
            this.Owner = ServiceSystem.MainView;
            var grid = ServiceSystem.MainView.FindName("mainGrid") as Grid;
            this.Height = grid.ActualHeight;
            this.Width = grid.ActualWidth;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar=false; 
            Loaded += WindowDialogP2PRemind_Loaded; ;
        }

        private void WindowDialogP2PRemind_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LogHelper.Info("查找已连接网络");
                // FirstOrDefault yields null when no network is connected. With several connected
                // interfaces, only the first SSID is shown.
                var networkIdentifier = NativeWifi.EnumerateConnectedNetworkSsids().FirstOrDefault();
                if (networkIdentifier != null)
                {
                    LogHelper.Info("查找已连接网络:" + networkIdentifier);
                    tipOne.Body = $"当前网络：{networkIdentifier}\r\n请将电脑和对端设备连接至同一Wi-Fi网络";
                }
                else
                {
                    tipOne.Body = $"当前网络：\r\n请将电脑和对端设备连接至同一Wi-Fi网络";
                }
            }
            catch (Exception ex)
            {
                // A failed Wi-Fi enumeration is logged and falls back to the blank-network text,
                // so loading goes on.
                LogHelper.Info("查找已连接网络:发生异常" + ex.Message + ";" + ex.StackTrace);
                tipOne.Body = $"当前网络：\r\n请将电脑和对端设备连接至同一Wi-Fi网络";
            }

            //移动热点：
            string hotspotStatus = "";
            if (currentDeviceType == Enums.DeviceType.IOS || currentDeviceType == Enums.DeviceType.iPad)
            {
                hotspotStatus = $"当前状态：启动失败\r\n1、请确认“移动热点”开关已打开\r\n2、请确认其他应用是否已占用网络通道\r\n3、请确认“设置-系统-投影到此电脑”已设置为关闭状态 \r\n4、请确认“移动热点” 分享网络选项为 “WLAN”";
                // The border grows to 240 to fit the two extra lines in the IOS/iPad list.
                this.infoBorder.Height = 240;
            }
            else
            {
                hotspotStatus = $"当前状态：启动失败\r\n1、请确认其他应用是否已占用网络通道\r\n2、请确认“设置-系统-投影到此电脑”已设置为关闭状态";
            }

            tipTwo.Body = hotspotStatus;


        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
