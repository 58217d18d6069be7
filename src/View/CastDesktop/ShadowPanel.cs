/*
 * Paints a soft shadow along the inside of a WinForms panel's edges. Each paint strokes the
 * panel's full rectangle into an off-screen bitmap, reused until the size changes. It uses the
 * same graded-stroke method as the rounded panel, then draws the bitmap onto the panel.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

namespace ValvaTo.View.CastDesktop
{
    public class ShadowPanel : Panel
    {
        //绘画背景底线图
        private Bitmap shadowBmp = null;
        public ShadowPanel()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            //绘制背景
            if (shadowBmp == null || shadowBmp.Size != Size)
            {
                shadowBmp?.Dispose();
                shadowBmp = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            }
            // The shadow follows the panel's edge, whatever part of it is being repainted.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddRectangle(new Rectangle(0, 0, Width, Height));//添加一个矩形区域
                // Intensity 100 and radius 60 give a baseStep of 100/60/30 ≈ 0.056. Pens up to 60
                // wide are centred on the panel's border, so half of each falls outside the
                // bitmap, leaving a band up to 30 pixels inward; the narrowest stroke gets alpha
                // about 95.
                DrawShadowSmooth(path, 100, 60, shadowBmp);//最后两个参数，一个是阴影的可见程度（类似透明度），一个是阴影的宽度
            }
            e.Graphics.DrawImage(shadowBmp, new Point(0, 0));
        }
        private static void DrawShadowSmooth(GraphicsPath gp, int intensity, int radius, Bitmap dest)
        {
            using (Graphics g = Graphics.FromImage(dest))
            {
                g.Clear(Color.Transparent);
                g.CompositingMode = CompositingMode.SourceCopy;
                double alpha = 0;
                double step = 0;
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
    }
}
