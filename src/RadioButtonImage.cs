/*
 * Extends RadioButton with a normal and a selected icon, an icon size and a corner radius, all as
 * dependency properties behind plain GetValue/SetValue accessors. The class has no logic of its
 * own, so which icon appears for the checked state depends entirely on what binds to these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo
{
    public class RadioButtonImage : RadioButton
    {
        public static readonly DependencyProperty NormalIconProperty =
        DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(RadioButtonImage), new PropertyMetadata(null));

        public ImageSource NormalIcon
        {
            get { return (ImageSource)GetValue(NormalIconProperty); }
            set { SetValue(NormalIconProperty, value); }
        }

        public static readonly DependencyProperty SelectedIconProperty =
        DependencyProperty.Register("SelectedIcon", typeof(ImageSource), typeof(RadioButtonImage), new PropertyMetadata(null));

        public ImageSource SelectedIcon
        {
            get { return (ImageSource)GetValue(SelectedIconProperty); }
            set { SetValue(SelectedIconProperty, value); }
        }

        /// <summary>
        /// An unset width, like IconHeigth below, is 0.0, the default of double. ToggleButtonImage
        /// differs here, since both of its sizes start at 20.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
DependencyProperty.Register("IconWidth", typeof(double), typeof(RadioButtonImage), new PropertyMetadata());

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public static readonly DependencyProperty IconHeigthProperty =
DependencyProperty.Register("IconHeigth", typeof(double), typeof(RadioButtonImage), new PropertyMetadata());

        public double IconHeigth
        {
            get { return (double)GetValue(IconHeigthProperty); }
            set { SetValue(IconHeigthProperty, value); }
        }

        /// <summary>
        /// The default CornerRadius(0) gives square corners. CornerRadius is a struct, so one
        /// control cannot alter the shared default.
        /// </summary>
        public static readonly DependencyProperty BorderCornerRadiusProperty =
    DependencyProperty.Register("BorderCornerRadius", typeof(CornerRadius), typeof(RadioButtonImage), new PropertyMetadata(new CornerRadius(0)));

        public CornerRadius BorderCornerRadius
        {
            get { return (CornerRadius)GetValue(BorderCornerRadiusProperty); }
            set { SetValue(BorderCornerRadiusProperty, value); }
        }
    }
}
