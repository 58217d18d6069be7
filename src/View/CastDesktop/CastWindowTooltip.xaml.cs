/*
 * A WPF window that shows one tooltip string: the constructor loads the XAML first, which creates
 * tbTooltip, then sets its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace ValvaTo.View.CastDesktop
{
    /// <summary>
    /// CastWindowTooltip.xaml 的交互逻辑
    /// </summary>
    public partial class CastWindowTooltip : Window
    {
        public CastWindowTooltip(string toolTip)
        {
            InitializeComponent();
            this.tbTooltip.Text = toolTip;
        }
    }
}
