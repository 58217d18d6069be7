/*
 * Keeps rolling, time-stamped logs of device and command messages for a test view. The constructor
 * subscribes to two MainViewModel events. Each handler acts only while
 * AppConfigHelper.ShowTestView is on, and it inserts a line at the top of its list on the UI
 * dispatcher. The oldest entry is dropped once a list passes 200 items.
 */
using Newtonsoft.Json;
using ValvaTo.Model;
using System;
using System.Collections.ObjectModel;
using System.Threading.Channels;

namespace ValvaTo
{
    public class TestDataViewModel
    {
        private static TestDataViewModel instance ;
        public static TestDataViewModel Instance
        {
            get
            {
                // Created on the first read and reused afterwards. Creating it is what subscribes
                // to MainViewModel's events.
                if (instance == null)
                    instance = new TestDataViewModel();

                return instance;
            }
        }
        public TestDataViewModel()
        {
            MainViewModel.Instance.EventReviceCmd += new EventHandler<string>(Instance_EventReviceCmd);
            MainViewModel.Instance.EventReviceDevice += new EventHandler<string>(Instance_EventReviceDevice);
        }

        public ObservableCollection<string> DeciveList { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> CmdList { get; set; } = new ObservableCollection<string>();


        public ObservableCollection<string> CountdownList { get; set; } = new ObservableCollection<string>();


        private void Instance_EventReviceDevice(object sender, string e)
        {
            if (!AppConfigHelper.ShowTestView) return;
            // When Application.Current is null, the message is dropped.
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                // The check runs before the insert. At 201 entries the last (oldest) item is
                // removed and then one is added, so a busy list settles at 201 items.
                if (DeciveList.Count > 200)
                {
                    DeciveList.RemoveAt(DeciveList.Count - 1);
                }
                // Lines look like "14:03:07:125--" followed by the message, with the newest first.
                DeciveList.Insert(0,DateTime.Now.ToString("HH:mm:ss:fff")+"--" + e);
            });
        }
        private void Instance_EventReviceCmd(object sender, string e)
        {
            if (!AppConfigHelper.ShowTestView) return;
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {

                if (CmdList.Count > 200)
                {
                    CmdList.RemoveAt(CmdList.Count - 1);
                }
                // A null sender means plain text. Otherwise e is parsed as SDKMsgInfo JSON and
                // written back out, so only fields that SDKMsgInfo defines appear in the list.
                if(sender == null)
                    CmdList.Insert(0, DateTime.Now.ToString("HH:mm:ss:fff") + "--"+e);
                else
                {
                    var sdkMsgInfo = JsonConvert.DeserializeObject<SDKMsgInfo>(e);
                    var json = JsonConvert.SerializeObject(sdkMsgInfo);
                    CmdList.Insert(0, DateTime.Now.ToString("HH:mm:ss:fff") + "--" + json);
                }
            });
        }
    }
}
