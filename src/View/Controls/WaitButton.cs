/*
 * Adds a bool Rotate dependency property to a WPF Button, false by default. Nothing in the class
 * reads the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo.View.Controls
{
    public class WaitButton : Button
    {
        public static readonly DependencyProperty RotateProperty = DependencyProperty.Register(
            nameof(Rotate),
            typeof(bool),
            typeof(WaitButton),
            new PropertyMetadata(false));

        public bool Rotate
        {
            get => (bool)GetValue(RotateProperty);
            set => SetValue(RotateProperty, value);
        }
    }
}
