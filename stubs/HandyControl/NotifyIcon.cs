// Stand-in for the HandyControl library, which is not served here: its XAML namespace and the
// NotifyIcon that MainView uses, a tray icon over System.Windows.Forms.NotifyIcon.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    /// <summary>
    /// An icon in the taskbar's notification area. A left click raises Click, a double click
    /// MouseDoubleClick, and a right click opens ContextMenu between ContextMenuOpening and
    /// ContextMenuClosing. It shows the program's own icon.
    /// </summary>
    public class NotifyIcon : FrameworkElement, IDisposable
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(NotifyIcon), new PropertyMetadata("", (d, e) => ((NotifyIcon)d).Update()));

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotifyIcon));

        public static readonly RoutedEvent MouseDoubleClickEvent = EventManager.RegisterRoutedEvent(
            nameof(MouseDoubleClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotifyIcon));

        private System.Windows.Forms.NotifyIcon icon;

        public NotifyIcon()
        {
            Visibility = Visibility.Collapsed;
            Loaded += (s, e) => Update();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event RoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        public event RoutedEventHandler MouseDoubleClick
        {
            add => AddHandler(MouseDoubleClickEvent, value);
            remove => RemoveHandler(MouseDoubleClickEvent, value);
        }

        private void Update()
        {
            if (!IsLoaded)
            {
                return;
            }
            if (icon == null)
            {
                icon = new System.Windows.Forms.NotifyIcon();
                icon.MouseClick += Icon_MouseClick;
                icon.MouseDoubleClick += (s, e) => RaiseEvent(new RoutedEventArgs(MouseDoubleClickEvent, this));
            }
            // The tip of a tray icon holds at most 127 characters.
            icon.Text = Text?.Length > 127 ? Text.Substring(0, 127) : Text;
            icon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Process.GetCurrentProcess().MainModule.FileName);
            icon.Visible = true;
        }

        private void Icon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right && ContextMenu != null)
            {
                RaiseEvent(MenuEventArgs(ContextMenuOpeningEvent));
                ContextMenu.Closed -= ContextMenu_Closed;
                ContextMenu.Closed += ContextMenu_Closed;
                ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                ContextMenu.IsOpen = true;
                // The menu takes the focus so that a click elsewhere closes it.
                if (PresentationSource.FromVisual(ContextMenu) is System.Windows.Interop.HwndSource source)
                {
                    SetForegroundWindow(source.Handle);
                }
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            RaiseEvent(MenuEventArgs(ContextMenuClosingEvent));
        }

        /// <summary>
        /// ContextMenuEventArgs has no public constructor; the event needs only its route and
        /// source.
        /// </summary>
        private ContextMenuEventArgs MenuEventArgs(RoutedEvent routedEvent)
        {
            var args = (ContextMenuEventArgs)RuntimeHelpers.GetUninitializedObject(typeof(ContextMenuEventArgs));
            args.RoutedEvent = routedEvent;
            args.Source = this;
            return args;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public void Dispose()
        {
            if (icon != null)
            {
                icon.Visible = false;
                icon.Dispose();
                icon = null;
            }
        }
    }
}
