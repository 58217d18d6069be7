/*
 * Draws an arc of a ring. Angle sets where the arc starts, clockwise from the top, and Spread sets
 * how many degrees it covers. Every property is registered with AffectsRender, so changing any one
 * of them makes WPF call OnRender again. OnRender builds a one-segment PathGeometry from points
 * computed by PointAt and strokes it with Stroke and StrokeThickness. Only ActualWidth sizes the
 * circle, and the height is never read.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ValvaTo.View.Controls
{
    public class RingSlice : FrameworkElement
    {
        /// <summary>
        /// Degrees clockwise from the top; Render reduces it modulo 360.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register(
                "Angle",
                typeof(double),
                typeof(RingSlice),
                new FrameworkPropertyMetadata
                    (
                        0.0,
                        FrameworkPropertyMetadataOptions.AffectsRender
                    )
                );

        /// <summary>
        /// Degrees covered by the arc. A Spread of 0 or any multiple of 360 makes the start and end
        /// points equal, so no arc is drawn.
        /// </summary>
        public static readonly DependencyProperty SpreadProperty =
            DependencyProperty.Register(
                "Spread",
                typeof(double),
                typeof(RingSlice),
                new FrameworkPropertyMetadata
                    (
                        0.0,
                        FrameworkPropertyMetadataOptions.AffectsRender
                    )
                );

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register(
                "Stroke",
                typeof(Brush),
                typeof(RingSlice),
                new FrameworkPropertyMetadata
                    (
                        Brushes.Black,
                        FrameworkPropertyMetadataOptions.AffectsRender
                    )
                );
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(
                "StrokeThickness",
                typeof(double),
                typeof(RingSlice),
                new FrameworkPropertyMetadata
                    (
                        1.0,
                        FrameworkPropertyMetadataOptions.AffectsRender
                    )
                );

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public double Spread
        {
            get { return (double)GetValue(SpreadProperty); }
            set { SetValue(SpreadProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            Render(drawingContext);
        }

        private void Render(DrawingContext drawingContext)
        {
            // The circle's center is at (radius, radius), touching the element's left and right
            // edges. The stroke is centered on the path, so half its thickness extends past those
            // edges.
            double size = ActualWidth;
            double radius = size / 2.0;

            // largeArc picks the longer of the two arcs between the endpoints. For example, Spread
            // 270 gives 270 >= 180, so the three-quarter arc is drawn instead of the quarter arc.
            bool largeArc = Spread % 360 >= 180;
            double angle = Angle % 360;
            // Example: Angle 300 and Spread 90 give a start of 300 and an end of 390 % 360 = 30.
            // The clockwise sweep then crosses the top of the circle.
            double end = (Angle + Spread) % 360.0;

            GeometryDrawing drawing =
                new GeometryDrawing();
            drawing.Pen = new Pen(Stroke, StrokeThickness);
            drawing.Geometry =
                new PathGeometry
                (
                new PathFigureCollection
                    (
                    new PathFigure[]
                       {
                        new PathFigure
                        {
                            StartPoint = PointAt(angle, radius),
                            Segments = new PathSegmentCollection
                            (
                                    new PathSegment[]
                             {
                                new ArcSegment
                                (
                                    PointAt(end, radius),
                                    new Size(radius, radius),
                                    0.0,
                                    largeArc,
                                    SweepDirection.Clockwise,
                                    true
                                )
                             }
                            )
                        }
                       }
                    )
                );
            drawingContext.DrawDrawing(drawing);
        }

        /// <summary>
        /// Maps an angle to a point on the circle. 0 degrees gives (radius, 0), the top center. 90
        /// degrees gives (2 * radius, radius), the right middle, because the WPF y axis points
        /// down.
        /// </summary>
        private Point PointAt(double angle, double radius)
        {
            return new Point
            (
                radius + (radius * Math.Sin(ToRadians(angle))),
                radius - (radius * Math.Cos(ToRadians(angle)))
            );
        }
        private double ToRadians(double degrees)
        {
            return (degrees / 180.0) * Math.PI;
        }
    }
}
