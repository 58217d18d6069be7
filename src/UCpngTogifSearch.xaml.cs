/*
 * User control whose constructor only loads its XAML layout; it holds a bitmap collection, an
 * index starting at zero and a rendering flag.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ValvaTo
{
    /// <summary>
    /// UCpngTogifSearch.xaml 的交互逻辑
    /// </summary>
    public partial class UCpngTogifSearch : UserControl
    {
        private ObservableCollection<BitmapImage> bmList;

        private int index = 0;
        private bool isRendering = false;

        public UCpngTogifSearch()
        {
            InitializeComponent();
        }
    }
}
