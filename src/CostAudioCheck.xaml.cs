/*
 * Lets the user route audio either to the PC or to the Android device. It docks 154 pixels to the
 * left of its owner and closes when the owner is minimized. Checking either option writes both
 * flags to MainViewModel, clears the cost page toggle, calls FreelinkService's audio switch and
 * closes the picker.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// CostAudioCheck.xaml 的交互逻辑
    /// </summary>
    public partial class CostAudioCheck : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private bool isPCAudioCheck = true;
        private bool isAndroidAudioCheck = false;
        public CostAudioCheck(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = this;
            owner.LocationChanged += Owner_LocationChanged;
            Left = Owner.Left - 154;
            Top = Owner.Top;
            // IsLoad is false while the model's current values are copied in, so these assignments
            // only notify the bindings. They don't update the model, call the SDK or close the
            // window.
            IsLoad = false;
            IsPCAudioCheck = MainViewModel.Instance.IsPCAudioCheck;
            IsAndroidAudioCheck = MainViewModel.Instance.IsAndroidAudioCheck;
            IsLoad = true;
        }

        public bool IsLoad { get; set; }

        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            SyncPosition();
        }

        public void SyncPosition()
        {
            // Nothing happens while the owner is 76 pixels wide or less, and that includes the
            // minimize check.
            if (Owner.ActualWidth > 76)
            {
                if (Owner.WindowState == WindowState.Minimized)
                {
                    Close();
                    return;
                }
                // An owner at Left 500 puts the picker at 346, flush with the owner's top.
                Left = Owner.Left - 154;
                Top = Owner.Top;
            }
        }
        public bool IsPCAudioCheck
        {
            get
            {
                return isPCAudioCheck;
            }
            set
            {
                isPCAudioCheck = value;
                RaisePropertyChanged("IsPCAudioCheck");

                // Unchecking has no side effects. Only a check made after loading applies the
                // choice, and it sets both model flags, so the two options act as a radio pair.
                if (value && IsLoad)
                {
                    MainViewModel.Instance.IsPCAudioCheck = true;
                    MainViewModel.Instance.IsAndroidAudioCheck = false;
                    MainViewModel.Instance.IsCheckToggleButtonCostPage = false;
                    // True is passed for the PC choice and false in the Android setter.
                    FreelinkService.Instance.SdkAudioSwitchToPc(true);
                    Close();
                }
            }
        }
        public bool IsAndroidAudioCheck
        {
            get
            {
                return isAndroidAudioCheck;
            }
            set
            {
                isAndroidAudioCheck = value;
                RaisePropertyChanged("IsAndroidAudioCheck");

                if (value && IsLoad)
                {
                    MainViewModel.Instance.IsAndroidAudioCheck = true;
                    MainViewModel.Instance.IsPCAudioCheck = false;
                    MainViewModel.Instance.IsCheckToggleButtonCostPage = false;
                    FreelinkService.Instance.SdkAudioSwitchToPc(false);
                    Close();
                }
            }
        }
    }
}
