// Stand-in for the imaging toolkit: the mark classes, each a plain default mark when constructed.
using System;
using System.IO;
using ImageGear.Core;

namespace ImageGear.ART
{
    /// <summary>
    /// A mark that fills the box at X, Y of Width by Height.
    /// </summary>
    public abstract class ImGearARTBoxMark : ImGearARTMark
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public override ImGearRectangle Bounds { get { return new ImGearRectangle(X, Y, X + Width, Y + Height); } }
        internal override ImGearPoint[] Outline { get { return Corners(X, Y, Width, Height); } }
        internal override bool IsClosedShape { get { return true; } }
    }

    public class ImGearARTRectangle : ImGearARTBoxMark, IImGearARTRectangle
    {
        public ImGearARTRectangle()
        {
            Opacity = 255;
            FillColor = new ImGearRGBQuad(255, 255, 255);
        }

        public ImGearARTBorder Border { get; set; }
        public ImGearRGBQuad FillColor { get; set; }
        public int Opacity { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.RECTANGLE; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTRectangle copy = (ImGearARTRectangle)base.Copy();
            copy.Border = ImGearARTBorder.Copy(Border);
            copy.FillColor = ImGearRGBQuad.Copy(FillColor);
            return copy;
        }
    }

    public class ImGearARTEllipse : ImGearARTBoxMark, IImGearARTEllipse
    {
        public ImGearARTEllipse()
        {
            Opacity = 255;
            FillColor = new ImGearRGBQuad(255, 255, 255);
        }

        public ImGearARTBorder Border { get; set; }
        public ImGearRGBQuad FillColor { get; set; }
        public int Opacity { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.ELLIPSE; } }

        internal override double MeasureArea(double sx, double sy)
        {
            return Math.PI * Math.Abs(Width * sx / 2) * Math.Abs(Height * sy / 2);
        }

        // Ramanujan's approximation of the ellipse's circumference.
        internal override double MeasurePerimeter(double sx, double sy)
        {
            double a = Math.Abs(Width * sx / 2);
            double b = Math.Abs(Height * sy / 2);
            return Math.PI * (3 * (a + b) - Math.Sqrt((3 * a + b) * (a + 3 * b)));
        }

        internal override ImGearARTMark Copy()
        {
            ImGearARTEllipse copy = (ImGearARTEllipse)base.Copy();
            copy.Border = ImGearARTBorder.Copy(Border);
            copy.FillColor = ImGearRGBQuad.Copy(FillColor);
            return copy;
        }
    }

    /// <summary>
    /// A picture given by a loaded Page or by a FileName reference. Copies share the Page.
    /// </summary>
    public class ImGearARTImage : ImGearARTBoxMark
    {
        public ImGearARTImage()
        {
            AspectRatio = 1;
        }

        public ImGearOrientationModes Orientation { get; set; }
        public ImGearFitModes FitMode { get; set; }
        public ImGearAlignmentHModes AlignmentH { get; set; }
        public ImGearAlignmentVModes AlignmentV { get; set; }
        public string FileName { get; set; }
        public ImGearPage Page { get; set; }
        public double AspectRatio { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.IMAGE; } }
    }

    public class ImGearARTText : ImGearARTBoxMark, IImGearARTText
    {
        public ImGearARTText()
        {
            Text = "";
            TextType = ImGearARTTextType.Text;
            FillColor = new ImGearRGBQuad(255, 255, 255);
            TextColor = new ImGearRGBQuad(0, 0, 0);
            Opacity = 255;
            TextOpacity = 255;
            FontName = "Arial";
            FontSize = 12;
        }


        /// <summary>
        /// The text itself, or with TextType File the name of the file that holds it.
        /// </summary>
        public string Text { get; set; }
        public ImGearARTTextType TextType { get; set; }

        /// <summary>
        /// The text shown: Text, or the contents of the file it names ("" when unreadable).
        /// Setting it makes the mark hold that text itself.
        /// </summary>
        public string ActualText
        {
            get
            {
                if (TextType == ImGearARTTextType.Text)
                {
                    return Text;
                }
                return File.Exists(Text) ? File.ReadAllText(Text) : "";
            }
            set
            {
                Text = value;
                TextType = ImGearARTTextType.Text;
            }
        }

        public ImGearARTCallout Callout { get; set; }
        public ImGearARTBorder Border { get; set; }
        public ImGearARTPin Pin { get; set; }
        public ImGearOrientationModes Orientation { get; set; }
        public bool BorderShading { get; set; }
        public ImGearRGBQuad FillColor { get; set; }
        public ImGearRGBQuad TextColor { get; set; }
        public int Opacity { get; set; }
        public int TextOpacity { get; set; }
        public ImGearAlignmentHModes AlignmentH { get; set; }
        public ImGearAlignmentVModes AlignmentV { get; set; }
        public ImGearARTTextTrimming TextTrimming { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ImGearARTFontStyles FontStyleART { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.TEXT; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTText copy = (ImGearARTText)base.Copy();
            copy.Callout = ImGearARTCallout.Copy(Callout);
            copy.Border = ImGearARTBorder.Copy(Border);
            copy.Pin = ImGearARTPin.Copy(Pin);
            copy.FillColor = ImGearRGBQuad.Copy(FillColor);
            copy.TextColor = ImGearRGBQuad.Copy(TextColor);
            return copy;
        }
    }

    public class ImGearARTLine : ImGearARTSelection, IImGearARTLine
    {
        public ImGearARTLine()
        {
            points.Add(new ImGearPoint());
            points.Add(new ImGearPoint());
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
            HeadFillColor = new ImGearRGBQuad(0, 0, 0);
        }

        public ImGearPoint StartPoint { set { points[0] = value; } }
        public ImGearPoint EndPoint { get { return points[1]; } set { points[1] = value; } }
        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public ImGearRGBQuad HeadFillColor { get; set; }
        public ImGearARTLineHeadType StartHeadType { get; set; }
        public ImGearARTLineHeadType EndHeadType { get; set; }
        public int StartHeadLength { get; set; }
        public int EndHeadLength { get; set; }
        public int StartHeadAngle { get; set; }
        public int EndHeadAngle { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.LINE; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTLine copy = (ImGearARTLine)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            copy.HeadFillColor = ImGearRGBQuad.Copy(HeadFillColor);
            return copy;
        }
    }

    /// <summary>
    /// A mark made of any number of points.
    /// </summary>
    public abstract class ImGearARTPolyMark : ImGearARTSelection
    {
        public int NumberOfPoints { get { return points.Count; } }

        public void SetPoint(int index, ImGearPoint point)
        {
            points[index] = point;
        }

        public void AddPoint(ImGearPoint point)
        {
            points.Add(point);
        }

        public void RemovePoints(int index, int count)
        {
            points.RemoveRange(index, count);
        }
    }

    public class ImGearARTPolyline : ImGearARTPolyMark, IImGearARTPolyline
    {
        public ImGearARTPolyline()
        {
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
            HeadFillColor = new ImGearRGBQuad(0, 0, 0);
        }

        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }
        public bool IsClosed { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public ImGearRGBQuad HeadFillColor { get; set; }
        public ImGearARTLineHeadType StartHeadType { get; set; }
        public ImGearARTLineHeadType EndHeadType { get; set; }
        public int StartHeadLength { get; set; }
        public int EndHeadLength { get; set; }
        public int StartHeadAngle { get; set; }
        public int EndHeadAngle { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.POLYLINE; } }
        internal override bool IsClosedShape { get { return IsClosed; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTPolyline copy = (ImGearARTPolyline)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            copy.HeadFillColor = ImGearRGBQuad.Copy(HeadFillColor);
            return copy;
        }
    }

    public class ImGearARTPolygon : ImGearARTPolyMark, IImGearARTPolygon
    {
        public ImGearARTPolygon()
        {
            Opacity = 255;
            FillColor = new ImGearRGBQuad(255, 255, 255);
        }

        public ImGearARTBorder Border { get; set; }
        public ImGearRGBQuad FillColor { get; set; }
        public int Opacity { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.POLYGON; } }
        internal override bool IsClosedShape { get { return true; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTPolygon copy = (ImGearARTPolygon)base.Copy();
            copy.Border = ImGearARTBorder.Copy(Border);
            copy.FillColor = ImGearRGBQuad.Copy(FillColor);
            return copy;
        }
    }

    /// <summary>
    /// A ruler along a path of points; Statistics measures the path.
    /// </summary>
    public class ImGearARTPolyRuler : ImGearARTPolyMark, IImGearARTPolyRuler
    {
        public ImGearARTPolyRuler()
        {
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
            Label = "";
            FontName = "Arial";
            FontSize = 12;
        }

        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }
        public int Precision { get; set; }
        public int StartLineLength { get; set; }
        public int EndLineLength { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public string Label { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ImGearARTFontStyles FontStyleART { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.POLYRULER; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTPolyRuler copy = (ImGearARTPolyRuler)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            return copy;
        }
    }

    /// <summary>
    /// A cardinal spline of the given Tension through its points. Statistics measures the path
    /// through the points, not the spline.
    /// </summary>
    public class ImGearARTCurve : ImGearARTPolyMark, IImGearARTCurve
    {
        public ImGearARTCurve()
        {
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
            Tension = 0.5f;
        }

        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public float Tension { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.CURVE; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTCurve copy = (ImGearARTCurve)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            return copy;
        }
    }

    public class ImGearARTPoint : ImGearARTSelection, IImGearARTPoint
    {
        public ImGearARTPoint()
        {
            points.Add(new ImGearPoint());
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
        }

        public int X { get { return points[0].X; } set { points[0] = new ImGearPoint(value, points[0].Y); } }
        public int Y { get { return points[0].Y; } set { points[0] = new ImGearPoint(points[0].X, value); } }
        public int Width { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.POINT; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTPoint copy = (ImGearARTPoint)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            return copy;
        }
    }

    public class ImGearARTRuler : ImGearARTSelection, IImGearARTRuler
    {
        public ImGearARTRuler()
        {
            points.Add(new ImGearPoint());
            points.Add(new ImGearPoint());
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
            Label = "";
            FontName = "Arial";
            FontSize = 12;
        }

        public ImGearPoint StartPoint { set { points[0] = value; } }
        public ImGearPoint EndPoint { get { return points[1]; } set { points[1] = value; } }
        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public int StartLineLength { get; set; }
        public int EndLineLength { get; set; }
        public string Label { get; set; }
        public int Precision { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ImGearARTFontStyles FontStyleART { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.RULER; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTRuler copy = (ImGearARTRuler)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            return copy;
        }
    }

    /// <summary>
    /// An angle with its vertex at HeadPoint; the handles are start, head and end, in that order.
    /// </summary>
    public class ImGearARTProtractor : ImGearARTSelection, IImGearARTProtractor
    {
        public ImGearARTProtractor()
        {
            points.Add(new ImGearPoint());
            points.Add(new ImGearPoint());
            points.Add(new ImGearPoint());
            Width = 1;
            Opacity = 255;
            Color = new ImGearRGBQuad(0, 0, 0);
            AspectNumeratorX = 1;
            AspectDenominatorX = 1;
            AspectNumeratorY = 1;
            AspectDenominatorY = 1;
            FontName = "Arial";
            FontSize = 12;
        }

        public ImGearPoint StartPoint { set { points[0] = value; } }
        public ImGearPoint HeadPoint { get { return points[1]; } set { points[1] = value; } }
        public ImGearPoint EndPoint { set { points[2] = value; } }
        public int Width { get; set; }
        public ImGearARTPenStyle Style { get; set; }
        public int Opacity { get; set; }
        public ImGearRGBQuad Color { get; set; }
        public int ArcRadius { get; set; }
        public int AspectNumeratorX { get; set; }
        public int AspectDenominatorX { get; set; }
        public int AspectNumeratorY { get; set; }
        public int AspectDenominatorY { get; set; }
        public int Precision { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ImGearARTFontStyles FontStyleART { get; set; }
        public override ImGearARTMarkKinds Type { get { return ImGearARTMarkKinds.PROTRACTOR; } }

        internal override ImGearARTMark Copy()
        {
            ImGearARTProtractor copy = (ImGearARTProtractor)base.Copy();
            copy.Color = ImGearRGBQuad.Copy(Color);
            return copy;
        }
    }
}
