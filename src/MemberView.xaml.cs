/*
 * View bound to the MemberViewModel singleton; when it is built with a value, each load passes
 * that value's string form to the view model's Setup.
 */
using ValvaTo.ViewModel.Settings;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// MemberView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberView : UserControl
    {
        object _type;

        public MemberView()
        {
            InitializeComponent();
            DataContext = MemberViewModel.Instance;
        }

        public MemberView(object type)
        {
            InitializeComponent();
            DataContext = MemberViewModel.Instance;
            _type = type;
            Loaded += MemberView_Loaded;
        }

        private void MemberView_Loaded(object sender, RoutedEventArgs e)
        {
            if (_type != null)
            {
                MemberViewModel.Instance.Setup(_type.ToString());
            }
            else
            {
                // A null value still triggers Setup, with an empty string.
                MemberViewModel.Instance.Setup("");
            }
        }
    }
}
