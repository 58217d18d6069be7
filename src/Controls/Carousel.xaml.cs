/*
 * Rotates through a list of banner ads on a timer, showing either a native-style text panel or an
 * image panel for each banner. A DispatcherTimer drives the rotation: it starts when the control
 * loads and stops when it unloads, and each tick advances index and fills whichever panel is
 * visible. Remote images for the image panel go through SetImageFromUrl, which caches one
 * BitmapImage per URL key. A left click opens the current banner's jump link in the shell, but
 * only when it is an absolute http or https address.
 */
using Newtonsoft.Json;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ValvaTo.Controls
{
    /// <summary>
    /// Carousel.xaml 的交互逻辑
    /// </summary>
    public partial class Carousel : UserControl
    {
        /// <summary>
        /// Starts at zero so the first tick fires at once; the tick handler then sets the interval
        /// to five seconds for every later tick.
        /// </summary>
        private DispatcherTimer _time = new()
        {
            Interval = TimeSpan.FromSeconds(0)
        };

        public static readonly DependencyProperty ItemsSourceProperty
            = DependencyProperty.Register(nameof(ItemsSource), typeof(List<BannerAD>), typeof(Carousel)
                , new PropertyMetadata(new List<BannerAD>()));
        public List<BannerAD> ItemsSource
        {
            get => (List<BannerAD>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Cache of decoded images keyed by URL, so a banner shown again reuses its bitmap instead
        /// of loading it anew.
        /// </summary>
        private Dictionary<string, BitmapImage> adBitmapDics = new Dictionary<string, BitmapImage>();

        /// <summary>
        /// Index of the banner currently shown; the click handler also reads it to pick the jump
        /// link.
        /// </summary>
        private int index = 0;

        public Carousel()
        {

            InitializeComponent();
            _time.Tick += _time_Tick;
            this.Loaded += Carousel_Loaded;
            this.Unloaded += Carousel_Unloaded;
        }

        private void Carousel_Unloaded(object sender, RoutedEventArgs e)
        {
            // The timer is kept, so loading this control again starts it again.
            _time.Stop();
        }

        private void Carousel_Loaded(object sender, RoutedEventArgs e)
        {
            _time.Start();
        }

        private void _time_Tick(object sender, EventArgs e)
        {
            this._time.Interval = TimeSpan.FromSeconds(5);

            // With no banners the tick does nothing, but the interval has already become five
            // seconds.
            if (ItemsSource == null || ItemsSource.Count == 0)
            {
                return;
            }

            // Wraps to the first banner after the last, or when a shorter list has replaced the
            // banners; the first tick shows index 1, not 0.
            if (index >= ItemsSource.Count() - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }
            BannerAD bannerAD = ItemsSource[index];

            // Evritra banners show the text panel with a title and an icon from NATIVEUrl; every
            // other banner type shows the image panel.
            if (bannerAD.BannerType == BannerType.Evritra)
            {
                gridAD.Visibility = Visibility.Visible;
                gridGALRORA.Visibility = Visibility.Hidden;

                tbTitle.Text = bannerAD.NATIVEUrlTitle;
                tbUrlDes.Visibility = bannerAD.VisibilityNATIVEUrlDes == true ? Visibility.Visible : Visibility.Hidden;

                if (!string.IsNullOrWhiteSpace(bannerAD.NATIVEUrl))
                {
                    // OnLoad makes the bitmap read its whole source when it loads; this icon is
                    // not cached, so each tick that shows this banner loads it again.
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(bannerAD.NATIVEUrl, UriKind.Absolute);
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    btnADUrlOpen.NormalIcon = bitmap;
                }

            }
            else
            {
                gridAD.Visibility = Visibility.Hidden;
                gridGALRORA.Visibility = Visibility.Visible;
                // When both ADImagePath and ADUrl are set, both loads are queued on the dispatcher
                // in order, so the ADUrl image is applied last and stays visible.
                if (!string.IsNullOrEmpty(ItemsSource[index].ADImagePath))
                {
                    SetImageFromUrl(image, ItemsSource[index].ADImagePath, ItemsSource[index].ADImagePath);
                }
                if (!string.IsNullOrEmpty(ItemsSource[index].ADUrl))
                {
                    SetImageFromUrl(image, ItemsSource[index].ADUrl, ItemsSource[index].ADUrl);
                }
            }
        }

        /// <summary>
        /// Queues the work on the UI dispatcher, which either reuses the cached bitmap for key or
        /// builds one from url and caches it; a url that is not absolute makes the Uri constructor
        /// throw inside the queued work, not in this call.
        /// </summary>
        public void SetImageFromUrl(Image imageControl, string url, string key)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                if (adBitmapDics.ContainsKey(key))
                {
                    imageControl.Source = adBitmapDics[key];
                }
                else
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(url, UriKind.Absolute);
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    imageControl.Source = bitmap;
                    adBitmapDics.Add(key, bitmap);
                }
            });
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Index can be past the end if ItemsSource was replaced by a shorter list before the
            // next tick.
            if (ItemsSource == null || index >= ItemsSource.Count)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(ItemsSource[index].JumpUrl)
                && Uri.TryCreate(ItemsSource[index].JumpUrl, UriKind.Absolute, out Uri jumpUri)
                && (jumpUri.Scheme == Uri.UriSchemeHttp || jumpUri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(new ProcessStartInfo { FileName = jumpUri.AbsoluteUri, UseShellExecute = true });
            }
        }
    }
}
