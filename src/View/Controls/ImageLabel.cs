/*
 * Declares an empty IconControl class and ImageLabel, a Label with an added ImageSource dependency
 * property named Source that has no default value and no change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo.View.Controls
{
    public class IconControl
    {
        public IconControl() 
        {
        }

    }


    public class ImageLabel : Label
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source),
            typeof(ImageSource),
            typeof(ImageLabel)
        );

        public ImageSource Source
        {
            get => GetValue(SourceProperty) as ImageSource;
            set => SetValue(SourceProperty, value);
        }
    }
}
