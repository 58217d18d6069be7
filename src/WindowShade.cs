/*
 * Two modal window bases. WindowShade dims the main window while it is open by adding a
 * translucent rounded Border to the owner's top Grid, and removes it when the window closes.
 * WindowShadeCost only centers itself and hides from the taskbar, with no owner or overlay.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System;

namespace ValvaTo
{
    /// <summary>
    /// 带有阴影效果的窗口基类
    /// </summary>
    public class WindowShade : Window 
    {
        /// <summary>
        /// Read once in the constructor, so values set through an object initializer come too late
        /// to change the overlay.
        /// </summary>
        public string ShadeColor { get; set; } = "#000000";
        public double ShadeOpacity { get; set; } = 0.3;

        private Border layer = null;
        private string layerName = "mengban_asdwd123";


        public WindowShade()
        {
            this.Owner = ServiceSystem.MainView;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
            this.AddShowShade();
            this.Closed += WindowShade_Closed;
        }

        public void AddShowShade()
        {
            layer = new Border();  
            layer.Name = layerName;  
            layer.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(ShadeColor));
            layer.Opacity = ShadeOpacity;
            layer.CornerRadius = new CornerRadius(8, 8, 8, 8);
            // Requires the owner's Content to be a Border whose Child is a Grid; otherwise a null
            // reference throws here.
            Grid grid = (Owner.Content as Border).Child as Grid;
            grid.Children.Add(layer);
            // ZIndex 3000 lifts the overlay above lower-indexed siblings.
            Panel.SetZIndex(layer , 3000);
        }


        private void WindowShade_Closed(object sender, EventArgs e)
        {
            CloseShowShade();
        }

        public bool? ShowShadeDialog()
        {
            // Restores a minimized main window first, so the dialog and its overlay appear over a
            // visible owner.
            if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
            {
                ServiceSystem.MainView.Activate();
                ServiceSystem.MainView.WindowState = WindowState.Normal;
            }
                
            return base.ShowDialog();
        }

        public void CloseShowShade()
        {            
            if (layer != null)
                ((Owner.Content as Border).Child as Grid)
                    ?.Children.Remove(layer);
        }

    }


    public class WindowShadeCost : Window
    {
        public WindowShadeCost()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
        }

        public bool? ShowShadeDialog()
        {
            return base.ShowDialog();
        }

    }
}
