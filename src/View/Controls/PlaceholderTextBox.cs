/*
 * Extends the WPF TextBox with dependency properties for placeholder text, its font size, brush
 * and vertical alignment, plus a corner radius. The class only stores these values. It draws
 * nothing and has no change callbacks, so they take effect only where a style or template binds to
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo.View.Controls
{
    /// <summary>
    /// 具有水印功能的输入文本框
    /// </summary>
    public class PlaceholderTextBox: System.Windows.Controls.TextBox
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so the getter's cast returns a non-null
        /// string until something sets null.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty = 
            DependencyProperty.Register("Placeholder", typeof(string), typeof(PlaceholderTextBox),
            new PropertyMetadata(string.Empty));


        /// <summary>
        /// The default is written as 12.0 because PropertyMetadata rejects a default whose type
        /// differs from the registered double type, such as the int 12.
        /// </summary>
        public static readonly DependencyProperty PlaceholderFontSizeProperty =
           DependencyProperty.Register("PlaceholderFontSize", typeof(double), typeof(PlaceholderTextBox),
           new PropertyMetadata(12.0));



        /// <summary>
        /// No default brush, so the getter returns null until one is set.
        /// </summary>
        public static readonly DependencyProperty PlaceholderForegroundProperty =
           DependencyProperty.Register("PlaceholderForeground", typeof(Brush), typeof(PlaceholderTextBox),
           new PropertyMetadata(null));

        public static readonly DependencyProperty PlaceholderVerticalAlignmentProperty =
           DependencyProperty.Register("PlaceholderVerticalAlignment", typeof(VerticalAlignment), typeof(PlaceholderTextBox),
           new PropertyMetadata(VerticalAlignment.Center));




        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public double PlaceholderFontSize
        {
            get { return (double)GetValue(PlaceholderFontSizeProperty); }
            set { SetValue(PlaceholderFontSizeProperty, value); }
        }

        public Brush PlaceholderForeground
        {
            get { return (Brush)GetValue(PlaceholderForegroundProperty); }
            set { SetValue(PlaceholderForegroundProperty, value); }
        }

        public VerticalAlignment PlaceholderVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(PlaceholderVerticalAlignmentProperty); }
            set { SetValue(PlaceholderVerticalAlignmentProperty, value); }
        }

        /// <summary>
        /// The default is a zero radius on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
          DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(PlaceholderTextBox),
          new PropertyMetadata(default(CornerRadius)));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }



    }
}
