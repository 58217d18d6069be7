/*
 * Extends ToggleButton with normal, selected and mouse-over icons, an icon size, a title and a
 * tooltip text. Each is a dependency property behind a plain GetValue/SetValue wrapper. The class
 * has no handlers or callbacks, so the inherited checked state and these values meet only where a
 * style or template binds them.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ValvaTo
{
    public class ToggleButtonImage : ToggleButton
    {
        public static readonly DependencyProperty NormalIconProperty =
        DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(ToggleButtonImage), new PropertyMetadata(null));

        public ImageSource NormalIcon
        {
            get { return (ImageSource)GetValue(NormalIconProperty); }
            set { SetValue(NormalIconProperty, value); }
        }

        public static readonly DependencyProperty SelectedIconProperty =
        DependencyProperty.Register("SelectedIcon", typeof(ImageSource), typeof(ToggleButtonImage), new PropertyMetadata(null));

        public ImageSource SelectedIcon
        {
            get { return (ImageSource)GetValue(SelectedIconProperty); }
            set { SetValue(SelectedIconProperty, value); }
        }
        public static readonly DependencyProperty MouseOverIconProperty =
        DependencyProperty.Register("MouseOverIcon", typeof(ImageSource), typeof(ToggleButtonImage), new PropertyMetadata(null));

        public ImageSource MouseOverIcon
        {
            get { return (ImageSource)GetValue(MouseOverIconProperty); }
            set { SetValue(MouseOverIconProperty, value); }
        }

        /// <summary>
        /// The default is written 20.0 because a metadata default must match the registered type
        /// double. An int literal 20 would make registration throw when the type initializes.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
DependencyProperty.Register("IconWidth", typeof(double), typeof(ToggleButtonImage), new PropertyMetadata(20.0));

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// This uses the same 20.0 default as IconWidth, so an unset icon is 20 by 20. IconHeigth
        /// is the spelling that XAML must use.
        /// </summary>
        public static readonly DependencyProperty IconHeigthProperty =
DependencyProperty.Register("IconHeigth", typeof(double), typeof(ToggleButtonImage), new PropertyMetadata(20.0));

        public double IconHeigth
        {
            get { return (double)GetValue(IconHeigthProperty); }
            set { SetValue(IconHeigthProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ToggleButtonImage), new PropertyMetadata(null));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Empty metadata leaves TooltipText null until it is set. Unlike ButtonImage, this class
        /// has no enable switch for the tooltip.
        /// </summary>
        public static readonly DependencyProperty TooltipTextProperty =
    DependencyProperty.Register("TooltipText", typeof(string), typeof(ToggleButtonImage), new PropertyMetadata());

        public string TooltipText
        {
            get { return (string)GetValue(TooltipTextProperty); }
            set { SetValue(TooltipTextProperty, value); }
        }
    }
}
