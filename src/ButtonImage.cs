/*
 * Extends Button with dependency properties for three icon images (normal, mouse-over, pressed),
 * an icon size, a caption, and a tooltip text with an on/off switch. Each public property is a
 * thin wrapper over GetValue/SetValue on its static identifier. The class never reads any of these
 * values itself, so they take effect only where a style, template or binding reads them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo
{
    public class ButtonImage : Button
    {
        /// <summary>
        /// PropertyMetadata(null) makes an unset icon null. No property here has a change callback,
        /// so assigning a new image only updates whatever is bound to it.
        /// </summary>
        public static readonly DependencyProperty NormalIconProperty =
         DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(ButtonImage), new PropertyMetadata(null));

        /// <summary>
        /// XAML and bindings set the value through SetValue on the identifier and skip this
        /// wrapper, so logic added to a getter or setter would not run for them.
        /// </summary>
        public ImageSource NormalIcon
        {
            get { return (ImageSource)GetValue(NormalIconProperty); }
            set { SetValue(NormalIconProperty, value); }
        }
        public static readonly DependencyProperty MouseOverIconProperty =
             DependencyProperty.Register("MouseOverIcon", typeof(ImageSource), typeof(ButtonImage), new PropertyMetadata());

        public ImageSource MouseOverIcon
        {
            get { return (ImageSource)GetValue(MouseOverIconProperty); }
            set { SetValue(MouseOverIconProperty, value); }
        }

        public static readonly DependencyProperty PressedIconProperty =
        DependencyProperty.Register("PressedIcon", typeof(ImageSource), typeof(ButtonImage), new PropertyMetadata(null));

        public ImageSource PressedIcon
        {
            get { return (ImageSource)GetValue(PressedIconProperty); }
            set { SetValue(PressedIconProperty, value); }
        }

        /// <summary>
        /// Empty metadata leaves an unset width at 0.0, the default of double, and IconHeigth below
        /// behaves the same way.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
DependencyProperty.Register("IconWidth", typeof(double), typeof(ButtonImage), new PropertyMetadata());

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// The registered name and the wrapper share the spelling IconHeigth, and XAML attributes
        /// and binding paths must use that spelling.
        /// </summary>
        public static readonly DependencyProperty IconHeigthProperty =
DependencyProperty.Register("IconHeigth", typeof(double), typeof(ButtonImage), new PropertyMetadata());

        public double IconHeigth
        {
            get { return (double)GetValue(IconHeigthProperty); }
            set { SetValue(IconHeigthProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ButtonImage), new PropertyMetadata());

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TooltipTextProperty =
    DependencyProperty.Register("TooltipText", typeof(string), typeof(ButtonImage), new PropertyMetadata());

        public string TooltipText
        {
            get { return (string)GetValue(TooltipTextProperty); }
            set { SetValue(TooltipTextProperty, value); }
        }

        /// <summary>
        /// This is the only property in the class with an explicit non-default default: it stays
        /// true until set to false.
        /// </summary>
        public static readonly DependencyProperty TooltipTextEnableProperty =
          DependencyProperty.Register("TooltipTextEnable", typeof(bool), typeof(ButtonImage), new PropertyMetadata(true));

        public bool TooltipTextEnable
        {
            get { return (bool)GetValue(TooltipTextEnableProperty); }
            set { SetValue(TooltipTextEnableProperty, value); }
        }
    }
}
