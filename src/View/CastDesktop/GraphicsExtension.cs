/*
 * Builds GraphicsPath outlines for rectangles with rounded corners, then draws or fills them with
 * anti-aliasing. GenerateRoundedRectangle chooses the shape from the radius: a zero or negative
 * radius gives a plain rectangle, a radius of half the shorter side or more gives a capsule from
 * GenerateCapsule, and any other radius gives four corner arcs. The public Draw and Fill methods
 * set AntiAlias only for the single path call and then restore the caller's smoothing mode. The
 * int overloads convert their arguments to float and forward to the float versions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace ValvaTo.View.CastDesktop
{
    internal static class GraphicsExtension
    {
        private static GraphicsPath GenerateRoundedRectangle(this Graphics graphics, RectangleF rectangle, float radius)
        {
            GraphicsPath path = new GraphicsPath();

            if (radius <= 0.0F)
            {
                path.AddRectangle(rectangle);
                path.CloseFigure();
                return path;
            }

            // Past this radius the corner arcs would overlap, so the shape becomes a capsule; for
            // a 100 by 40 rectangle, any radius of 20 or more takes this branch.
            if (radius >= (Math.Min(rectangle.Width, rectangle.Height) / 2.0))
                return GenerateCapsule(graphics, rectangle);

            // One diameter-sized box is moved clockwise from corner to corner; for 100 by 40 at
            // (0,0) with radius 10, it sits at (0,0), (80,0), (80,20) and (0,20), and AddArc joins
            // the arcs with straight edges.
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF rectangleF = new RectangleF(rectangle.Location, sizeF);

            path.AddArc(rectangleF, 180, 90);
            rectangleF.X = rectangle.Right - diameter;
            path.AddArc(rectangleF, 270, 90);
            rectangleF.Y = rectangle.Bottom - diameter;
            path.AddArc(rectangleF, 0, 90);
            rectangleF.X = rectangle.Left;
            path.AddArc(rectangleF, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Rounds the two short ends into half circles whose diameter is the shorter side, joined
        /// by straight edges; a square becomes a circle, and an exception while adding the arcs
        /// falls back to an ellipse that fills the rectangle.
        /// </summary>
        private static GraphicsPath GenerateCapsule(this Graphics graphics, RectangleF baseRect)
        {
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // For a wide shape, the left half circle sweeps from 90 to 270 degrees, then
                    // the same box moves to the right end for 270 onward; for 100 by 40 that box
                    // starts at x 60.
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else path.AddEllipse(baseRect);
            }
            catch
            {
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }

        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, float x, float y, float width, float height, float radius)
        {
            RectangleF rectangle = new RectangleF(x, y, width, height);
            GraphicsPath path = GenerateRoundedRectangle(graphics, rectangle, radius);
            // The previous mode is saved so the caller's Graphics has its earlier smoothing once
            // the path is drawn.
            SmoothingMode previousSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawPath(pen, path);
            graphics.SmoothingMode = previousSmoothingMode;
        }

        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, int x, int y, int width, int height, int radius)
        {
            graphics.DrawRoundedRectangle(pen, Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(width), Convert.ToSingle(height), Convert.ToSingle(radius));
        }

        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, float x, float y, float width, float height, float radius)
        {
            RectangleF rectangle = new RectangleF(x, y, width, height);
            GraphicsPath path = GenerateRoundedRectangle(graphics, rectangle, radius);
            SmoothingMode previousSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.FillPath(brush, path);
            graphics.SmoothingMode = previousSmoothingMode;
        }

        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, int x, int y, int width, int height, int radius)
        {
            graphics.FillRoundedRectangle(brush, Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(width), Convert.ToSingle(height), Convert.ToSingle(radius));
        }
    }
}
