/*
 * Paints a panel as a light red rounded card over a soft dark shadow. Each paint renders graded
 * black strokes along a rounded path into an off-screen bitmap, draws that bitmap, then fills a
 * rounded rectangle over it. The bitmap is replaced only when the panel's size changes, and a
 * resize forces the repaint that keeps the card and shadow in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

namespace ValvaTo.View.CastDesktop
{

    public class RoundedCornerPanel : Panel
    {
        private string m_Tooltip;
        [Description("提示内容")]
        public string Tooltip
        {
            get
            {
                return m_Tooltip;
            }

            set
            {
                m_Tooltip = value;
            }
        }
         
        private List<Control> shadowControls = new List<Control>();
        //绘画背景底线图
        private Bitmap shadowBmp = null;

        Label lbTooltip = null;
        
        public RoundedCornerPanel()
        {

        }
         

        protected override void OnPaint(PaintEventArgs e)
        {

            Graphics g = e.Graphics;
            //绘制背景
            if (shadowBmp == null || shadowBmp.Size != Size)
            {
                shadowBmp?.Dispose();
                shadowBmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            }

            // The path is inset 4 pixels from the top-left; for example, a 100×60 panel gives a
            // 93×52 rectangle ending at 97, 56, with 10-pixel corners.
            using (var gp = RoundedRect(new Rectangle(4, 4, Size.Width - 7, Size.Height - 8), 10))
            {
                DrawShadowSmooth(gp, 60, 20, shadowBmp);//最后两个参数，一个是阴影的可见程度（类似透明度），一个是阴影的宽度
            }

            g.DrawImage(shadowBmp, new Point(0, 0));

            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsExtension.FillRoundedRectangle(g, new SolidBrush(ControlPaint.Light(Color.Red, 0.8f)), 5, 5, Size.Width - 10, Height - 10, 3);
        }
        public static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            // Each corner is a quarter arc in a diameter-sized square, taken clockwise from the
            // top-left; a radius of 0 returns a plain rectangle instead.
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

            if (radius == 0)
            {
                path.AddRectangle(bounds);
                return path;
            }

            // 左上
            path.AddArc(arc, 180, 90);

            // 右上
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            // 右下
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // 左下
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }
        private static void DrawShadowSmooth(GraphicsPath gp, int intensity, int radius, Bitmap dest)
        {
            using (Graphics g = Graphics.FromImage(dest))
            {
                g.Clear(Color.Transparent);
                g.CompositingMode = CompositingMode.SourceCopy;
                double alpha = 0;
                double step = 0;
                // With SourceCopy each narrower pen replaces the pixels under it, so alpha grows
                // as the stroke shrinks. For intensity 60 and radius 20, baseStep is 0.3, the
                // widest strokes come out fully transparent, and the width-1 stroke gets alpha
                // 0.3×19×18/2 ≈ 51.
                double baseStep = (double)intensity / radius / (radius / 2d);
                for (int renderingRadius = radius; renderingRadius > 0; renderingRadius--)
                {
                    using (Pen pen = new Pen(Color.FromArgb((int)alpha, 0, 0, 0), renderingRadius))
                    {
                        pen.LineJoin = LineJoin.Round;
                        g.DrawPath(pen, gp);
                    }
                    alpha += step;
                    step += baseStep;
                }
            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                // Adds the Win32 drop-shadow class style, which asks Windows for a system shadow
                // besides the one painted here.
                const int CS_DROPSHADOW = 131072;
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                return cp;
            }
        }
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            // A Panel does not repaint its whole area on resize by default, so without this the
            // card and shadow would keep their old size.
            this.Invalidate();
        }
    }
}
