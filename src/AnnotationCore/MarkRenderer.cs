/*
 * Draws a preview of an annotation while its points are being placed. The constructor stores the
 * color and options and binds one drawing routine to the mark type. Attach puts the single preview
 * canvas on the view's surface once, clears it and redraws from the current points, so it can be
 * called on every point update. Detach clears and removes the canvas and unbinds the routine. The
 * canvas and every shape have hit testing turned off, so the preview never takes mouse input from
 * the view beneath.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ImageGear.Core;
using ImageGear.ART;
using AnnotationViews;
using AnnotationMenus;

namespace AnnotationCore
{
    /// <summary>
    /// Draws a live preview of a mark being created on an overlay canvas.
    /// </summary>
    internal class MarkRenderer
    {
        /// <summary>
        /// Fill or stroke color for every preview shape; each draw makes a new brush from it.
        /// </summary>
        private Color color;
        private Canvas layer;
        private PointsCallback drawPoints;
        private float markerSize;
        /// <summary>
        /// When set, a polyline-style preview whose last point comes within closeDistance of its
        /// first is drawn closed.
        /// </summary>
        private bool autoClose;
        private int closeDistance;

        /// <summary>
        /// Makes the preview layer and picks the drawing for the mark type; rectangle-like marks
        /// (rectangle, text, image and the other boxes) preview as a rectangle.
        /// </summary>
        public MarkRenderer(ImGearARTMarkType markType, Color color, float markerSize, bool autoClose, int closeDistance)
        {
            this.color = color;
            this.markerSize = markerSize;
            this.autoClose = autoClose;
            this.closeDistance = closeDistance;
            layer = new Canvas();
            layer.IsHitTestVisible = false;

            // Ruler, chain, poly ruler and protractor share the line or polyline previews, so
            // their measurements are not drawn here.
            switch (markType)
            {
                case ImGearARTMarkType.ImtArtEllipse:
                    drawPoints = DrawEllipse;
                    break;
                case ImGearARTMarkType.ImtArtLine:
                case ImGearARTMarkType.ImtArtRuler:
                    drawPoints = DrawLine;
                    break;
                case ImGearARTMarkType.ImtArtPolygon:
                    drawPoints = DrawPolygon;
                    break;
                case ImGearARTMarkType.ImtArtPolyline:
                case ImGearARTMarkType.ImtArtChain:
                case ImGearARTMarkType.ImtArtPolyRuler:
                case ImGearARTMarkType.ImtArtProtractor:
                    drawPoints = DrawPolyline;
                    break;
                case ImGearARTMarkType.ImtArtPoint:
                    drawPoints = DrawMarker;
                    break;
                case ImGearARTMarkType.ImtArtCurve:
                    drawPoints = DrawCurve;
                    break;
                default:
                    drawPoints = DrawRectangle;
                    break;
            }
        }

        public void Attach(IAnnotationView view, ImGearPoint[] points)
        {
            if (view == null || view.Surface == null)
                return;

            // The Contains check keeps repeated calls from adding the same canvas twice, which WPF
            // would reject for an element that already has a parent.
            if (!view.Surface.Children.Contains(layer))
                view.Surface.Children.Add(layer);

            // Clearing first means each call shows only the shape for the latest points, not a
            // trail of earlier frames.
            layer.Children.Clear();
            if (drawPoints != null)
                drawPoints(points);
        }

        public void Detach(IAnnotationView view)
        {
            if (view == null || view.Surface == null)
                return;

            layer.Children.Clear();
            view.Surface.Children.Remove(layer);
            // After this, Attach still adds the canvas but draws nothing, because its null check
            // skips the call.
            drawPoints = null;
        }

        private void DrawRectangle(ImGearPoint[] points)
        {
            // Needs two corners; only points[0] and points[1] are used, and any further points are
            // ignored.
            if (points.Length <= 1)
                return;

            Rectangle rectangle = new Rectangle();
            rectangle.IsHitTestVisible = false;
            Canvas.SetLeft(rectangle, Math.Min(points[0].X, points[1].X));
            Canvas.SetTop(rectangle, Math.Min(points[0].Y, points[1].Y));
            // The +1 keeps a zero-size drag visible: corners (10,20) and (4,25) give left 4, top
            // 20, width 7, height 6.
            rectangle.Width = Math.Abs(points[1].X - points[0].X) + 1;
            rectangle.Height = Math.Abs(points[1].Y - points[0].Y) + 1;
            rectangle.Fill = new SolidColorBrush(color);
            layer.Children.Add(rectangle);
        }

        private void DrawEllipse(ImGearPoint[] points)
        {
            if (points.Length <= 1)
                return;

            Ellipse ellipse = new Ellipse();
            ellipse.IsHitTestVisible = false;
            Canvas.SetLeft(ellipse, Math.Min(points[0].X, points[1].X));
            Canvas.SetTop(ellipse, Math.Min(points[0].Y, points[1].Y));
            ellipse.Width = Math.Abs(points[1].X - points[0].X) + 1;
            ellipse.Height = Math.Abs(points[1].Y - points[0].Y) + 1;
            ellipse.Fill = new SolidColorBrush(color);
            layer.Children.Add(ellipse);
        }

        private void DrawLine(ImGearPoint[] points)
        {
            // Draws only for exactly two points; any other count leaves the layer empty.
            if (points.Length != 2)
                return;

            Line line = new Line();
            line.IsHitTestVisible = false;
            line.X1 = points[0].X;
            line.Y1 = points[0].Y;
            line.X2 = points[1].X;
            line.Y2 = points[1].Y;
            line.Stroke = new SolidColorBrush(color);
            layer.Children.Add(line);
        }

        private void DrawPolygon(ImGearPoint[] points)
        {
            // Two points preview as a plain segment; one or none draws nothing.
            if (points.Length == 2)
            {
                DrawLine(points);
                return;
            }
            if (points.Length <= 2)
                return;

            Polygon polygon = new Polygon();
            polygon.IsHitTestVisible = false;
            for (int i = 0; i < points.Length; i++)
                polygon.Points.Add(new Point(points[i].X, points[i].Y));
            polygon.Fill = new SolidColorBrush(color);
            layer.Children.Add(polygon);
        }

        private void DrawPolyline(ImGearPoint[] points)
        {
            if (points.Length == 2)
            {
                DrawLine(points);
                return;
            }
            if (points.Length <= 2)
                return;

            bool close = false;
            // Closing needs at least four points, so a three-point path is never closed in the
            // preview.
            if (autoClose && points.Length > 3)
            {
                double dx = points[points.Length - 1].X - points[0].X;
                double dy = points[points.Length - 1].Y - points[0].Y;
                double distance = Math.Sqrt(dx * dx + dy * dy);
                // Example: first (0,0) and last (3,4) give distance 5, which closes the line when
                // closeDistance is 5 or more.
                if (distance <= closeDistance)
                    close = true;
            }

            Polyline polyline = new Polyline();
            polyline.IsHitTestVisible = false;
            for (int i = 0; i < points.Length; i++)
                polyline.Points.Add(new Point(points[i].X, points[i].Y));
            // Closing appends the first point again, because a Polyline, unlike a Polygon, does
            // not join its ends.
            if (close)
                polyline.Points.Add(new Point(points[0].X, points[0].Y));
            polyline.Stroke = new SolidColorBrush(color);
            layer.Children.Add(polyline);
        }

        private void DrawMarker(ImGearPoint[] points)
        {
            if (points.Length <= 0)
                return;

            // Only the last point is shown, so the marker follows the newest position.
            ImGearPoint last = points[points.Length - 1];
            Ellipse marker = new Ellipse();
            marker.IsHitTestVisible = false;
            // Centers the marker on the point: size 8 at (100,50) puts its top-left corner at
            // (96,46).
            float half = markerSize / 2f;
            Canvas.SetLeft(marker, last.X - half);
            Canvas.SetTop(marker, last.Y - half);
            marker.Width = markerSize;
            marker.Height = markerSize;
            marker.Fill = new SolidColorBrush(color);
            layer.Children.Add(marker);
        }

        private void DrawCurve(ImGearPoint[] points)
        {
            // Three or more points form a smoothed path built by PointGeometry; fewer fall back to
            // DrawLine, which draws only when there are exactly two.
            if (points.Length > 2)
            {
                Path path = PointGeometry.CreateCurvePath(points, 0.6, color);
                path.IsHitTestVisible = false;
                layer.Children.Add(path);
                return;
            }
            DrawLine(points);
        }

        private delegate void PointsCallback(ImGearPoint[] points);
    }
}
