using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ImageGear.Core;

namespace AnnotationMenus
{
  /// <summary>
  /// Builds WPF geometry from mark points.
  /// </summary>
  static class PointGeometry
  {
    /// <summary>
    /// A stroked path through all the points: a cardinal spline of the given tension, drawn as one
    /// Bezier segment between each pair of neighbouring points.
    /// </summary>
    public static Path CreateCurvePath(ImGearPoint[] points, double tension, Color color)
    {
      PathFigure figure = new PathFigure();
      figure.StartPoint = ToPoint(points[0]);
      int last = points.Length - 1;
      for (int i = 0; i < last; i++)
      {
        // The end points have no outer neighbour, so they stand in for it.
        Point before = ToPoint(points[Math.Max(i - 1, 0)]);
        Point start = ToPoint(points[i]);
        Point end = ToPoint(points[i + 1]);
        Point after = ToPoint(points[Math.Min(i + 2, last)]);
        figure.Segments.Add(new BezierSegment(start + (end - before) * (tension / 3), end - (after - start) * (tension / 3), end, true));
      }

      PathGeometry geometry = new PathGeometry();
      geometry.Figures.Add(figure);
      Path path = new Path();
      path.Data = geometry;
      path.Stroke = new SolidColorBrush(color);
      return path;
    }

    private static Point ToPoint(ImGearPoint point)
    {
      return new Point(point.X, point.Y);
    }
  }
}
