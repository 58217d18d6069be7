/*
 * Defines a UserControl that carries an image, a heading and a body text as dependency properties
 * for its content to bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo
{
    public class TipContent : UserControl
    {
        /// <summary>
        /// All three properties are registered without metadata, so each starts null. The getters
        /// use as, which returns null for an unset value instead of throwing.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(TipContent));

        public ImageSource Source
        {
            get => GetValue(SourceProperty) as ImageSource;
            set => SetValue(SourceProperty, value);
        }
        public static readonly DependencyProperty HeadProperty =
           DependencyProperty.Register("Head", typeof(string), typeof(TipContent));

        public string Head
        {
            get => GetValue(HeadProperty) as string;
            set => SetValue(HeadProperty, value);
        }
        public static readonly DependencyProperty BodyProperty =
           DependencyProperty.Register("Body", typeof(string), typeof(TipContent));

        public string Body
        {
            get => GetValue(BodyProperty) as string;
            set => SetValue(BodyProperty, value);
        }
    }
}
