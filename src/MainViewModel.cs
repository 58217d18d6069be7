namespace ValvaTo
{
    /// <summary>
    /// The state of the main window and of the phone link behind it.
    /// </summary>
    public class MainViewModel : NotifyObject
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        private string sdkVersion = "";

        /// <summary>
        /// The phone-link SDK's version, "a.b.c"; empty until the SDK has started.
        /// </summary>
        public string SdkVersion
        {
            get { return sdkVersion; }
            set { sdkVersion = value; RaisePropertyChanged(); }
        }
    }
}
