/*
 * Adds four dependency properties to MenuItem: an icon image, two Visibility flags and a bool.
 * Each is exposed through a plain GetValue/SetValue wrapper, and nothing in the class acts on the
 * values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo
{
    public class QCMeunItem : MenuItem
    {
        public static readonly DependencyProperty NormalIconProperty =
        DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(QCMeunItem), new PropertyMetadata(null));
        /// <summary>
        /// With empty metadata the unset value is default(Visibility), which is Visible, so both
        /// flags start out shown.
        /// </summary>
        public static readonly DependencyProperty ShowToggleButtonProperty =
          DependencyProperty.Register("ShowToggleButton", typeof(Visibility), typeof(QCMeunItem), new PropertyMetadata());
        public static readonly DependencyProperty ShowUpdateTagProperty =
       DependencyProperty.Register("ShowUpdateTag", typeof(Visibility), typeof(QCMeunItem), new PropertyMetadata());
        /// <summary>
        /// IsCheck is separate from the inherited IsChecked. Nothing here links the two, so setting
        /// one leaves the other unchanged.
        /// </summary>
        public static readonly DependencyProperty IsCheckProperty =
          DependencyProperty.Register("IsCheck", typeof(bool), typeof(QCMeunItem), new PropertyMetadata());

        public Visibility ShowToggleButton
        {
            get { return (Visibility)GetValue(ShowToggleButtonProperty); }
            set { SetValue(ShowToggleButtonProperty, value); }
        }
        public Visibility ShowUpdateTag
        {
            get { return (Visibility)GetValue(ShowUpdateTagProperty); }
            set { SetValue(ShowUpdateTagProperty, value); }
        }
        public bool IsCheck
        {
            get { return (bool)GetValue(IsCheckProperty); }
            set { SetValue(IsCheckProperty, value); }
        }

        public ImageSource NormalIcon
        {
            get { return (ImageSource)GetValue(NormalIconProperty); }
            set { SetValue(NormalIconProperty, value); }
        }
    }
}
