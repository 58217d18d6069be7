/*
 * Shows how long a desktop cast has been running and lets the user stop it. The constructor stores
 * the flow type, builds the stop command and starts a one-second DispatcherTimer. On each tick the
 * timer writes the time since the start into CastTime as hours : minutes : seconds. The stop
 * command halts the timer and broadcasts a stop event carrying the flow type through
 * WeakReferenceMessenger.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Enums;
using ValvaTo.Model.Capture;
using System.Windows.Threading;

namespace ValvaTo.ViewModel.CastDesktop
{
    public class CastDesktopViewModel : NotifyObject
    {
        private DispatcherTimer dispatcherTimer = null;
        private DateTime beginTimeSpan;

        private string m_CastTime;
        public string CastTime
        {
            get
            {
                return m_CastTime;
            }
            set
            {
                m_CastTime = value;
                RaisePropertyChanged("CastTime");
            }
        }
        public Command StopCastCommand
        {
            get;
            private set;
        }

        public CastDesktopFlowType FlowType { get; private set; }
        public CastDesktopViewModel(CastDesktopFlowType castDesktopFlowType)
        {
            FlowType = castDesktopFlowType;
            StopCastCommand = new Command(StopCastCommandExecute);
            StartCalcCastTime();
        }
        private void StartCalcCastTime()
        {
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            // The start time is taken just before the timer starts, and the first tick comes about
            // one second later, so CastTime stays null until then.
            beginTimeSpan = DateTime.Now;
            dispatcherTimer.Start();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            var timedifference = DateTime.Now - beginTimeSpan;
            // Whole days are folded into the hour field, so it can pass 23: 1 day 2 h 5 min 7 s
            // gives "26 : 05 : 07".
            CastTime = $"{(timedifference.Days * 24 + timedifference.Hours).ToString("00")} : {timedifference.Minutes.ToString("00")} : {timedifference.Seconds.ToString("00")}";
        }

        private void StopCastCommandExecute(object obj)
        {
            LogHelper.Info("点击悬浮球的停止投屏按钮，停止投屏");
            dispatcherTimer.Stop();
            // The stop event carries the flow type passed to the constructor, so the receiver can
            // tell which cast flow to end.
            WeakReferenceMessenger.Default.Send(new StopCaptureDesktopFromFloatToolEvent() { CastDesktopFlowType = FlowType });
        }

    }
}
