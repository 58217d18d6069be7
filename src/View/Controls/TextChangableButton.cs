/*
 * Adds a bool EnableText dependency property to a WPF Button, false by default. The class itself
 * never reads the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo.View.Controls
{
    public class TextChangableButton : Button
    {
        public static readonly DependencyProperty EnableTextProperty = DependencyProperty.Register(
            nameof(EnableText),
            typeof(bool),
            typeof(TextChangableButton),
            new PropertyMetadata(false));

        public bool EnableText
        {
            get => (bool)GetValue(EnableTextProperty);
            set => SetValue(EnableTextProperty, value);
        }
    }
}
