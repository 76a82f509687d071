// Stand-in for the imaging toolkit: the mark base classes, statistics, units, the mark page and enums.
using System;
using System.Collections;
using System.Collections.Generic;
using ImageGear.Core;
using ImageGear.Display;

namespace ImageGear.ART
{
    public enum ImGearARTMarkType
    {
        ImtArtNone = 0,
        ImtArtChain = 4,
        ImtArtText = 10,
        ImtArtEllipse = 11,
        ImtArtButton = 12,
        ImtArtSquare = 13,
        ImtArtCallout = 14,
        ImtArtImage = 15,
        ImtArtRectangle = 16,
        ImtArtLine = 17,
        ImtArtPoint = 18,
        ImtArtRuler = 19,
        ImtArtProtractor = 20,
        ImtArtPolyline = 502,
        ImtArtCurve = 517,
        ImtArtPolygon = 604,
        ImtArtPolyRuler = 607
    }

    public enum ImGearARTMarkKinds
    {
        RECTANGLE, ELLIPSE, IMAGE, TEXT, LINE, POLYLINE,
        POLYGON, POLYRULER, CURVE, POINT, RULER, PROTRACTOR
    }

    public enum ImGearARTPenStyle
    {
        Solid, Dash, Dot, DashDot, DashDotDot
    }

    public enum ImGearARTLineHeadType
    {
        None, OpenArrow, ClosedArrow
    }

    public enum ImGearARTCalloutType
    {
        Line, Arrow
    }

    public enum ImGearARTTextTrimming
    {
        None, CharacterEllipsis, WordEllipsis
    }

    public enum ImGearARTTextType
    {
        Text, File
    }

    public enum ImGearARTPinAlignment
    {
        LEFT_TOP, LEFT_BOTTOM, RIGHT_TOP, RIGHT_BOTTOM
    }

    [Flags]
    public enum ImGearARTFontStyles
    {
        Regular = 0, Bold = 1, Italic = 2, Underline = 4
    }

    public interface IImGearARTRectangle
    {
    }

    public interface IImGearARTEllipse
    {
    }

    public interface IImGearARTPolygon
    {
    }

    public interface IImGearARTPolyline
    {
    }

    public interface IImGearARTLine
    {
    }

    public interface IImGearARTText
    {
    }

    public interface IImGearARTRuler
    {
    }

    public interface IImGearARTPolyRuler
    {
    }

    public interface IImGearARTProtractor
    {
    }

    public interface IImGearARTCurve
    {
    }

    public interface IImGearARTPoint
    {
    }

    public static class ImGearART
    {
        /// <summary>
        /// When true, font sizes are used as they are, not scaled by the page resolution.
        /// </summary>
        public static bool DisablePPM { get; set; }
    }

    public class ImGearARTPresentationState
    {
    }

    public class ImGearARTBorder
    {
        public ImGearARTBorder(ImGearRGBQuad color, int width)
            : this(color, width, ImGearARTPenStyle.Solid)
        {
        }

        public ImGearARTBorder(ImGearRGBQuad color, int width, ImGearARTPenStyle style)
        {
            Color = color;
            Width = width;
            Style = style;
        }

        public ImGearRGBQuad Color { get; set; }
        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }

        internal static ImGearARTBorder Copy(ImGearARTBorder border)
        {
            return border == null ? null : new ImGearARTBorder(ImGearRGBQuad.Copy(border.Color), border.Width, border.Style);
        }
    }

    public class ImGearARTPin
    {
        private readonly ImGearRGBQuad color;

        public ImGearARTPin(ImGearRGBQuad color)
        {
            this.color = color;
        }

        public ImGearARTPinAlignment Alignment { get; set; }

        internal static ImGearARTPin Copy(ImGearARTPin pin)
        {
            if (pin == null)
            {
                return null;
            }
            ImGearARTPin copy = new ImGearARTPin(ImGearRGBQuad.Copy(pin.color));
            copy.Alignment = pin.Alignment;
            return copy;
        }
    }

    /// <summary>
    /// X and Y are relative to the text mark's top-left corner.
    /// </summary>
    public class ImGearARTCallout
    {
        public int X { get; set; }
        public int Y { get; set; }
        public ImGearARTCalloutType Type { get; set; }
        public ImGearARTBorder Line { get; set; }

        internal static ImGearARTCallout Copy(ImGearARTCallout callout)
        {
            if (callout == null)
            {
                return null;
            }
            ImGearARTCallout copy = new ImGearARTCallout();
            copy.X = callout.X;
            copy.Y = callout.Y;
            copy.Type = callout.Type;
            copy.Line = ImGearARTBorder.Copy(callout.Line);
            return copy;
        }
    }

    /// <summary>
    /// A unit for statistics; AspectNumerator / AspectDenominator of it make one metre. Pixel
    /// means no conversion.
    /// </summary>
    public class ImGearARTMeasurementUnit
    {
        public static readonly ImGearARTMeasurementUnit Pixel = new ImGearARTMeasurementUnit("Pixel", 1, 1);
        public static readonly ImGearARTMeasurementUnit Inch = new ImGearARTMeasurementUnit("Inch", 5000, 127);
        public static readonly ImGearARTMeasurementUnit Foot = new ImGearARTMeasurementUnit("Foot", 1250, 381);
        public static readonly ImGearARTMeasurementUnit Yard = new ImGearARTMeasurementUnit("Yard", 1250, 1143);
        public static readonly ImGearARTMeasurementUnit Mile = new ImGearARTMeasurementUnit("Mile", 625, 1005840);
        public static readonly ImGearARTMeasurementUnit Micrometer = new ImGearARTMeasurementUnit("Micrometer", 1000000, 1);
        public static readonly ImGearARTMeasurementUnit Millimeter = new ImGearARTMeasurementUnit("Millimeter", 1000, 1);
        public static readonly ImGearARTMeasurementUnit Centimeter = new ImGearARTMeasurementUnit("Centimeter", 100, 1);
        public static readonly ImGearARTMeasurementUnit Decimeter = new ImGearARTMeasurementUnit("Decimeter", 10, 1);
        public static readonly ImGearARTMeasurementUnit Meter = new ImGearARTMeasurementUnit("Meter", 1, 1);
        public static readonly ImGearARTMeasurementUnit Dekameter = new ImGearARTMeasurementUnit("Dekameter", 1, 10);
        public static readonly ImGearARTMeasurementUnit Kilometer = new ImGearARTMeasurementUnit("Kilometer", 1, 1000);

        private readonly string name;

        private ImGearARTMeasurementUnit(string name, int numerator, int denominator)
        {
            this.name = name;
            AspectNumerator = numerator;
            AspectDenominator = denominator;
        }

        public int AspectNumerator { get; private set; }
        public int AspectDenominator { get; private set; }

        // The name is what a combo box of units shows.
        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Measures its mark, in pixels or, with a Unit other than Pixel and a Resolution with a
    /// physical unit, in Unit. Open marks have a Length; closed shapes have an Area and a Perimeter.
    /// </summary>
    public class ImGearARTStatistics
    {
        private readonly ImGearARTMark mark;

        internal ImGearARTStatistics(ImGearARTMark mark)
        {
            this.mark = mark;
            Unit = ImGearARTMeasurementUnit.Pixel;
        }

        public ImGearARTMeasurementUnit Unit { get; set; }
        public IImGearResolution Resolution { get; set; }

        public double Area
        {
            get
            {
                double sx, sy;
                GetScale(out sx, out sy);
                return mark.MeasureArea(sx, sy);
            }
        }

        public double Length
        {
            get
            {
                double sx, sy;
                GetScale(out sx, out sy);
                return mark.IsClosedShape ? 0 : PathLength(mark.Outline, false, sx, sy);
            }
        }

        public double Perimeter
        {
            get
            {
                double sx, sy;
                GetScale(out sx, out sy);
                return mark.MeasurePerimeter(sx, sy);
            }
        }

        public double BoundsArea
        {
            get
            {
                double sx, sy;
                GetScale(out sx, out sy);
                ImGearRectangle bounds = mark.Bounds;
                return Math.Abs(bounds.Width * sx * bounds.Height * sy);
            }
        }

        public double BoundsPerimeter
        {
            get
            {
                double sx, sy;
                GetScale(out sx, out sy);
                ImGearRectangle bounds = mark.Bounds;
                return 2 * (Math.Abs(bounds.Width * sx) + Math.Abs(bounds.Height * sy));
            }
        }

        internal ImGearARTStatistics CopyFor(ImGearARTMark copy)
        {
            ImGearARTStatistics statistics = new ImGearARTStatistics(copy);
            statistics.Unit = Unit;
            statistics.Resolution = Resolution;
            return statistics;
        }

        internal static double PathLength(ImGearPoint[] points, bool closed, double sx, double sy)
        {
            double length = 0;
            int count = closed ? points.Length : points.Length - 1;
            for (int i = 0; i < count; i++)
            {
                ImGearPoint next = points[(i + 1) % points.Length];
                double dx = (next.X - points[i].X) * sx;
                double dy = (next.Y - points[i].Y) * sy;
                length += Math.Sqrt(dx * dx + dy * dy);
            }
            return length;
        }

        internal static double PolygonArea(ImGearPoint[] points, double sx, double sy)
        {
            double sum = 0;
            for (int i = 0; i < points.Length; i++)
            {
                ImGearPoint next = points[(i + 1) % points.Length];
                sum += (double)points[i].X * next.Y - (double)next.X * points[i].Y;
            }
            return Math.Abs(sum / 2) * sx * sy;
        }

        // Units per pixel on each axis: units per metre over pixels per metre.
        private void GetScale(out double sx, out double sy)
        {
            sx = 1;
            sy = 1;
            if (Unit == null || Unit == ImGearARTMeasurementUnit.Pixel || Resolution == null)
            {
                return;
            }
            ImGearResolution resolution = new ImGearResolution();
            resolution.Units = Resolution.Units;
            resolution.XNumerator = Resolution.XNumerator;
            resolution.XDenominator = Resolution.XDenominator;
            resolution.YNumerator = Resolution.YNumerator;
            resolution.YDenominator = Resolution.YDenominator;
            resolution.ConvertUnits(ImGearResolutionUnits.METERS);
            if (resolution.Units != ImGearResolutionUnits.METERS || resolution.XNumerator == 0 || resolution.YNumerator == 0)
            {
                return;
            }
            double unitsPerMetre = (double)Unit.AspectNumerator / Unit.AspectDenominator;
            sx = unitsPerMetre * resolution.XDenominator / resolution.XNumerator;
            sy = unitsPerMetre * resolution.YDenominator / resolution.YNumerator;
        }
    }

    /// <summary>
    /// The base of every mark; its geometry is in page pixels.
    /// </summary>
    public abstract class ImGearARTMark
    {
        protected ImGearARTMark()
        {
            Visible = true;
            Statistics = new ImGearARTStatistics(this);
        }

        /// <summary>
        /// A fresh rectangle on each call, computed from the mark's geometry.
        /// </summary>
        public abstract ImGearRectangle Bounds { get; }
        public abstract ImGearARTMarkKinds Type { get; }
        public bool Visible { get; set; }
        public ImGearARTStatistics Statistics { get; private set; }

        // The vertices that Statistics measures; a closed shape joins the last to the first.
        internal abstract ImGearPoint[] Outline { get; }

        internal virtual bool IsClosedShape { get { return false; } }

        internal virtual double MeasureArea(double sx, double sy)
        {
            return IsClosedShape ? ImGearARTStatistics.PolygonArea(Outline, sx, sy) : 0;
        }

        internal virtual double MeasurePerimeter(double sx, double sy)
        {
            return IsClosedShape ? ImGearARTStatistics.PathLength(Outline, true, sx, sy) : 0;
        }

        /// <summary>
        /// A deep copy; overrides copy the mark's own colours, borders and points.
        /// </summary>
        internal virtual ImGearARTMark Copy()
        {
            ImGearARTMark copy = (ImGearARTMark)MemberwiseClone();
            copy.Statistics = Statistics.CopyFor(copy);
            return copy;
        }

        internal static ImGearPoint[] Corners(int x, int y, int width, int height)
        {
            return new ImGearPoint[]
            {
                new ImGearPoint(x, y), new ImGearPoint(x + width, y),
                new ImGearPoint(x + width, y + height), new ImGearPoint(x, y + height)
            };
        }
    }

    /// <summary>
    /// A mark edited through handles at its points; SelectionPoints lists them in order.
    /// </summary>
    public abstract class ImGearARTSelection : ImGearARTMark
    {
        internal List<ImGearPoint> points = new List<ImGearPoint>();

        public IReadOnlyList<ImGearPoint> SelectionPoints { get { return points.AsReadOnly(); } }

        /// <summary>
        /// The smallest rectangle holding every point; empty at (0, 0) when there is none.
        /// </summary>
        public override ImGearRectangle Bounds
        {
            get
            {
                if (points.Count == 0)
                {
                    return new ImGearRectangle();
                }
                ImGearRectangle bounds = new ImGearRectangle(points[0].X, points[0].Y, points[0].X, points[0].Y);
                foreach (ImGearPoint point in points)
                {
                    bounds.Join(point);
                }
                return bounds;
            }
        }

        internal override ImGearPoint[] Outline { get { return points.ToArray(); } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTSelection copy = (ImGearARTSelection)base.Copy();
            copy.points = new List<ImGearPoint>(points);
            return copy;
        }
    }

    /// <summary>
    /// Rich text marks are not made by this stand-in; the type exists for type tests.
    /// </summary>
    public abstract class ImGearARTRichText : ImGearARTMark
    {
    }

    /// <summary>
    /// The marks of a page in drawing order (first drawn first), with their selection and a
    /// clipboard of copies.
    /// </summary>
    public class ImGearARTPage : IEnumerable<ImGearARTMark>
    {
        private readonly List<ImGearARTMark> marks = new List<ImGearARTMark>();
        private readonly HashSet<ImGearARTMark> selected = new HashSet<ImGearARTMark>();
        private readonly List<ImGearARTMark> clipboard = new List<ImGearARTMark>();

        public ImGearARTPage()
        {
            Orientation = new ImGearOrientation(ImGearOrientationModes.TOP_LEFT);
        }

        public IImGearOrientation Orientation { get; set; }

        public void AddMark(ImGearARTMark mark)
        {
            marks.Add(mark);
        }

        /// <summary>
        /// Only marks on the page can be selected.
        /// </summary>
        public void MarkSelect(ImGearARTMark mark, bool select)
        {
            if (select && marks.Contains(mark))
            {
                selected.Add(mark);
            }
            else if (!select)
            {
                selected.Remove(mark);
            }
        }

        public void SelectMarks(bool select)
        {
            selected.Clear();
            if (select)
            {
                selected.UnionWith(marks);
            }
        }

        public bool MarkIsSelected(ImGearARTMark mark)
        {
            return selected.Contains(mark);
        }

        /// <summary>
        /// Puts a copy of the mark on the clipboard in place of what it held.
        /// </summary>
        public void MarkCopy(ImGearARTMark mark)
        {
            clipboard.Clear();
            clipboard.Add(mark.Copy());
        }

        public void MarkCut(ImGearARTMark mark)
        {
            MarkCopy(mark);
            MarkRemove(mark);
        }

        public void MarkRemove(ImGearARTMark mark)
        {
            marks.Remove(mark);
            selected.Remove(mark);
        }

        public void MarkBringToFront(ImGearARTMark mark)
        {
            if (marks.Remove(mark))
            {
                marks.Add(mark);
            }
        }

        public void MarkSendToBack(ImGearARTMark mark)
        {
            if (marks.Remove(mark))
            {
                marks.Insert(0, mark);
            }
        }

        /// <summary>
        /// Adds a new copy of each clipboard mark, so pasting twice gives two independent marks.
        /// </summary>
        public void PasteMarks()
        {
            foreach (ImGearARTMark mark in clipboard)
            {
                marks.Add(mark.Copy());
            }
        }

        /// <summary>
        /// Converts the points in place through the display's zoom; a display that is not an
        /// ImGearPresentationPageDisplay has no zoom and leaves them as they are.
        /// </summary>
        public void ConvertCoordinates(IImGearScrollableView view, IImGearPageDisplay display, ImGearCoordConvModes mode, ImGearDoublePoint[] points)
        {
            ImGearPresentationPageDisplay presentation = display as ImGearPresentationPageDisplay;
            if (presentation != null)
            {
                presentation.ConvertCoordinates(view, mode, points);
            }
        }

        public IEnumerator<ImGearARTMark> GetEnumerator()
        {
            return marks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
