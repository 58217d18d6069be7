/*
 * A WinForms ToolTip that paints its own contents. The constructor turns owner drawing on and
 * attaches the Popup and Draw handlers. Each Draw fills the tip white and writes the text in bold.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValvaTo.View.CastDesktop
{
    public class CustomToolTip : ToolTip
    {
        public CustomToolTip()
        {
            OwnerDraw = true;
            Popup += new PopupEventHandler(OnPopup);
            Draw += new DrawToolTipEventHandler(OnDraw);
        }

        // Event handler for the Popup event.
        private void OnPopup(object sender, PopupEventArgs e)
        {
            e.ToolTipSize = new Size(e.ToolTipSize.Width, e.ToolTipSize.Height);
        }

        // Event handler for the Draw event.
        private void OnDraw(object sender, DrawToolTipEventArgs e)
        {
            Graphics g = e.Graphics;
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.White, Color.White, 45f);

            g.FillRectangle(brush, e.Bounds);
            // The silver copy sits one pixel right and down from the black one drawn next, which
            // gives the text a soft shadow.
            g.DrawString(e.ToolTipText, new Font(e.Font, FontStyle.Bold), Brushes.Silver, new PointF(e.Bounds.X + 6, e.Bounds.Y + 6));
            g.DrawString(e.ToolTipText, new Font(e.Font, FontStyle.Bold), Brushes.Black, new PointF(e.Bounds.X + 5, e.Bounds.Y + 5));
            brush.Dispose();

        }
    }
}
