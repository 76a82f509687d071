/*
 * Exposes the properties of several kinds of annotation mark (curve, ellipse, image, line, point,
 * polygon, polyline) to a property grid, one sealed wrapper class per mark type. Each constructor
 * stores the resolution and the mark in the base class's fields, keeps a typed reference for its
 * own properties, and sets the type name shown to the user. Each property reads or writes the
 * wrapped mark directly and then raises OnPropertyChanged, so edits in the grid change the live
 * mark. The ellipse and polygon wrappers also keep a separate border object, so border settings
 * survive while the border is hidden.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using ImageGear.Core;
using ImageGear.ART;
using ImageGear.Display;
using ImageGear.Formats;
using System.Windows;
using System.Windows.Media;


namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Wraps a curve mark; every property goes straight to the mark, with colors converted between
    /// the mark's color type and WPF Color by the base helpers.
    /// </summary>
    internal sealed class PropertyWrapperCurve : ArtMarkPropertyWrapper
    {
        private ImGearARTCurve mark;

        /// <summary>
        /// Accepts the base mark type so callers can pick a wrapper without casting; the cast below
        /// throws InvalidCastException if the mark is not a curve. untypedMark keeps the base-typed
        /// reference for the base class, while the typed field serves the properties here.
        /// </summary>
        public PropertyWrapperCurve(ImGearARTMark mark, IImGearResolution res)
        {
            resolution = res;
            untypedMark = mark;
            this.mark = (ImGearARTCurve)mark;
            MarkTypeName = "Curve";
        }

        /// <summary>
        /// The 0 to 255 range comes only from the attribute; the setter passes the value to the
        /// mark unchanged.
        /// </summary>
        [Category("General")]
        [MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set { mark.Opacity = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Color")]
        public Color Color
        {
            // Converts on every read, so the grid always shows the mark's current color rather
            // than a cached copy.
            get { return ToWPFColor(mark.Color); }
            set { mark.Color = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Style")]
        public ImGearARTPenStyle Style
        {
            get { return mark.Style; }
            set { mark.Style = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [MinMaxValue(0, 20)]
        public int Width
        {
            get { return mark.Width; }
            set { mark.Width = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Tension is the only fractional property here, declared with a range from -3 to 3.
        /// </summary>
        [Category("General")]
        [MinMaxValue(-3, 3)]
        public float Tension
        {
            get { return mark.Tension; }
            set { mark.Tension = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
    }

    /// <summary>
    /// Wraps an ellipse mark, including a border that can be switched off. Border edits go to the
    /// wrapper's border object, which is attached to the mark only while the border is visible.
    /// </summary>
    internal sealed class PropertyWrapperEllipse : ArtMarkPropertyWrapper
    {
        private ImGearARTEllipse mark;

        public PropertyWrapperEllipse(ImGearARTMark ellipse, IImGearResolution res)
        {
            resolution = res;
            untypedMark = ellipse;
            mark = (ImGearARTEllipse)ellipse;
            MarkTypeName = "Ellipse";
            // Uses the mark's border if it has one; otherwise starts from a black, 1-wide solid
            // border so the border properties have values to show and edit even while the mark has
            // none.
            border = mark.Border;
            if (border == null) border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1, ImGearARTPenStyle.Solid);
        }

        [Category("Border")]
        [DisplayName("Color")]
        public Color BorderColor
        {
            get { return ToWPFColor(border.Color); }
            // Writes the color to the wrapper's border, then gives it to the mark only if the mark
            // currently shows a border; while hidden, the change waits in the wrapper until
            // BorderVisible is set true.
            set { border.Color = ToImGearColor(value); if (mark.Border != null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("Border")]
        [DisplayName("Style")]
        public ImGearARTPenStyle BorderStyle
        {
            get { return border.Style; }
            set { border.Style = value; if (mark.Border != null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("Border")]
        [DisplayName("Width")]
        [MinMaxValue(0, 10)]
        public int BorderWidth
        {
            get { return border.Width; }
            set { border.Width = value; if (mark.Border != null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("Border")]
        [DisplayName("Visibility")]
        public bool BorderVisible
        {
            // Visibility is not a flag on the border: a border counts as visible exactly when the
            // mark holds one.
            get { return mark.Border != null; }
            // False removes the mark's border; true attaches the wrapper's border only when the
            // mark has none, so an existing border is not replaced. Example: hide the border, set
            // BorderWidth to 5, then show it, and the mark gets a border 5 wide.
            set { if (value == false) mark.Border = null; else if (mark.Border == null) mark.Border = border; OnPropertyChanged(); }
        }

        [Category("General")]
        [DisplayName("Fill Color")]
        public Color FillColor
        {
            get { return ToWPFColor(mark.FillColor); }
            set { mark.FillColor = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Opacity")]
        [MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set { mark.Opacity = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
    }

    /// <summary>
    /// Wraps an image mark, whose picture is either loaded into the mark as a page or referred to
    /// by file name only.
    /// </summary>
    internal sealed class PropertyWrapperImage : ArtMarkPropertyWrapper
    {
        private ImGearARTImage mark;

        public PropertyWrapperImage(ImGearARTMark mark, IImGearResolution res)
        {
            resolution = res;
            untypedMark = mark;
            this.mark = (ImGearARTImage)mark;
            MarkTypeName = "Image";
        }

        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Aspect Ratio")]
        [MinMaxValue(1, 20)]
        public int AspectRatio
        {
            // The cast to int drops any fractional part, so a mark value of 2.7 would show as 2;
            // the setter writes the whole number back.
            get { return (int)mark.AspectRatio; }
            set { mark.AspectRatio = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Alignment, Horizontal")]
        public ImGearAlignmentHModes AlignmentH
        {
            get { return mark.AlignmentH; }
            set { mark.AlignmentH = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Alignment, Vertical")]
        public ImGearAlignmentVModes AlignmentV
        {
            get { return mark.AlignmentV; }
            set { mark.AlignmentV = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Orientation")]
        public ImGearOrientationModes Orientation
        {
            get { return mark.Orientation; }
            set { mark.Orientation = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Fit Mode")]
        public ImGearFitModes FitMode
        {
            get { return mark.FitMode; }
            set { mark.FitMode = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("File Name")]
        [Editor("ImageGear.Windows.Controls.MarkPropertyGrid.FileNameEditor")]
        public string FileName
        {
            // A mark with no file name shows "--" in the grid instead of an empty cell.
            get { return mark.FileName == null ? "--" : mark.FileName; }
            set
            {
                // The page is cleared and the name set to "loading" before the user is asked, so
                // if the value is null or empty, or the user picks Yes and loading fails, the mark
                // keeps no page and the name "loading" rather than its previous source. A loaded
                // page keeps the file's name.
                mark.Page = null;
                mark.FileName = "loading";
                // A null or empty name skips the dialog, so the mark ends with no page and the
                // name "loading".
                if (value != null && value.Length > 0)
                {
                    // Yes loads the picture into the mark now; No only records the file name,
                    // leaving the page null.
                    if (MessageBox.Show("Load image from file \"value\" before saving it, or save only a reference to the file in the mark (YES/NO)?", "Precaching", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        // The file is opened for reading only. File.OpenRead sits outside the
                        // try, so a missing or locked file throws out of this setter; a failure
                        // inside LoadPage is shown to the user and leaves the page null.
                        using (var stream = System.IO.File.OpenRead(value))
                        {
                            try
                            {
                                // Loads page index 0, the first page of the file; the name is set
                                // only after the load succeeds, so a failed load keeps the name
                                // "loading".
                                mark.Page = ImGearFileFormats.LoadPage(stream, 0);
                                mark.FileName = value;
                            }
                            catch (Exception ex) { MessageBox.Show(ex.Message); };
                        }
                    }
                    else
                        mark.FileName = value;
                }
                // Raised with the explicit name "Load image" rather than the no-argument form the
                // other setters use, and raised whichever branch ran.
                OnPropertyChanged("Load image");
            }
        }
    }

    /// <summary>
    /// Wraps a straight line mark: pen settings in General, plus separate head settings for each
    /// end.
    /// </summary>
    internal sealed class PropertyWrapperLine : ArtMarkPropertyWrapper
    {
        private ImGearARTLine mark;

        public PropertyWrapperLine(ImGearARTMark mark, IImGearResolution res)
        {
            resolution = res;
            untypedMark = mark;
            this.mark = (ImGearARTLine)mark;
            MarkTypeName = "Line";
        }

        [Category("General")]
        [MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set { mark.Opacity = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Color")]
        public Color Color
        {
            get { return ToWPFColor(mark.Color); }
            set { mark.Color = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Head Fill Color")]
        public Color HeadFillColor
        {
            get { return ToWPFColor(mark.HeadFillColor); }
            set { mark.HeadFillColor = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Style")]
        public ImGearARTPenStyle Style
        {
            get { return mark.Style; }
            set { mark.Style = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [MinMaxValue(0, 10)]
        public int Width
        {
            get { return mark.Width; }
            set { mark.Width = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Head length is declared with a range of 0 to 100 and passed to the mark unchanged.
        /// </summary>
        [Category("Start Point")]
        [DisplayName("Length")]
        [MinMaxValue(0, 100)]
        public int StartLength
        {
            get { return mark.StartHeadLength; }
            set { mark.StartHeadLength = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Head angle is declared with a range of 0 to 180.
        /// </summary>
        [Category("Start Point")]
        [DisplayName("Angle")]
        [MinMaxValue(0, 180)]
        public int StartAngle
        {
            get { return mark.StartHeadAngle; }
            set { mark.StartHeadAngle = value; OnPropertyChanged(); }
        }
        [Category("Start Point")]
        [DisplayName("Type")]
        public ImGearARTLineHeadType StartType
        {
            get { return mark.StartHeadType; }
            set { mark.StartHeadType = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// The end point group mirrors the start point group, writing the mark's EndHead properties
        /// instead.
        /// </summary>
        [Category("End Point")]
        [DisplayName("Length")]
        [MinMaxValue(0, 100)]
        public int EndLength
        {
            get { return mark.EndHeadLength; }
            set { mark.EndHeadLength = value; OnPropertyChanged(); }
        }
        [Category("End Point")]
        [DisplayName("Angle")]
        [MinMaxValue(0, 180)]
        public int EndAngle
        {
            get { return mark.EndHeadAngle; }
            set { mark.EndHeadAngle = value; OnPropertyChanged(); }
        }
        [Category("End Point")]
        [DisplayName("Type")]
        public ImGearARTLineHeadType EndType
        {
            get { return mark.EndHeadType; }
            set { mark.EndHeadType = value; OnPropertyChanged(); }
        }
    }

    /// <summary>
    /// Wraps a point mark: color, opacity, visibility and width, with width declared up to 40.
    /// </summary>
    internal sealed class PropertyWrapperPoint : ArtMarkPropertyWrapper
    {
        private ImGearARTPoint mark;

        public PropertyWrapperPoint(ImGearARTMark point, IImGearResolution res)
        {
            resolution = res;
            untypedMark = point;
            mark = (ImGearARTPoint)point;
            MarkTypeName = "Point";
        }

        [Category("General")]
        [DisplayName("Color")]
        public Color Color
        {
            get { return ToWPFColor(mark.Color); }
            set { mark.Color = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Opacity")]
        [MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set { mark.Opacity = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [MinMaxValue(0, 40)]
        public int Width
        {
            get { return mark.Width; }
            set { mark.Width = value; OnPropertyChanged(); }
        }
    }

    /// <summary>
    /// Wraps a polygon mark, using the same border scheme as the ellipse wrapper: a wrapper-held
    /// border object that is attached to the mark only while the border is visible.
    /// </summary>
    internal sealed class PropertyWrapperPolygon : ArtMarkPropertyWrapper
    {
        private ImGearARTPolygon mark;

        public PropertyWrapperPolygon(ImGearARTMark mark, IImGearResolution res)
        {
            resolution = res;
            untypedMark = mark;
            this.mark = (ImGearARTPolygon)mark;
            MarkTypeName = "Polygon";
            // Reads through the typed field because the constructor parameter has the base type,
            // which the code here does not use for Border; a mark with no border gets the same
            // black, 1-wide solid default.
            border = this.mark.Border;
            if (border == null) border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1, ImGearARTPenStyle.Solid);
        }

        [Category("Border")]
        [DisplayName("Color")]
        public Color BorderColor
        {
            get { return ToWPFColor(border.Color); }
            // As with the ellipse, the mark receives the updated border only while it has one;
            // otherwise the edit is held for the next time BorderVisible is set true.
            set { border.Color = ToImGearColor(value); if (mark.Border != null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("Border")]
        [DisplayName("Style")]
        public ImGearARTPenStyle BorderStyle
        {
            get { return border.Style; }
            set { border.Style = value; if (mark.Border != null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("Border")]
        [DisplayName("Width")]
        [MinMaxValue(0, 10)]
        public int BorderWidth
        {
            get { return border.Width; }
            set { border.Width = value; if (mark.Border != null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("Border")]
        [DisplayName("Visibility")]
        public bool BorderVisible
        {
            get { return mark.Border != null; }
            // Turning visibility on reattaches the held border with whatever edits it collected;
            // turning it on again while a border exists changes nothing.
            set { if (value == false) mark.Border = null; else if (mark.Border == null) mark.Border = border; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Fill Color")]
        public Color FillColor
        {
            get { return ToWPFColor(mark.FillColor); }
            set { mark.FillColor = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Opacity")]
        [MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set { mark.Opacity = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
        
    }

    /// <summary>
    /// Wraps a polyline mark; it has the line's pen and head properties plus Closed.
    /// </summary>
    internal sealed class PropertyWrapperPolyline : ArtMarkPropertyWrapper
    {
        private ImGearARTPolyline mark;

        public PropertyWrapperPolyline(ImGearARTMark mark, IImGearResolution res)
        {
            resolution = res;
            untypedMark = mark;
            this.mark = (ImGearARTPolyline)mark;
            MarkTypeName = "Polyline";
        }

        [Category("General")]
        [MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set { mark.Opacity = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Color")]
        public Color Color
        {
            get { return ToWPFColor(mark.Color); }
            set { mark.Color = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Head Fill Color")]
        public Color HeadFillColor
        {
            get { return ToWPFColor(mark.HeadFillColor); }
            set { mark.HeadFillColor = ToImGearColor(value); OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Style")]
        public ImGearARTPenStyle Style
        {
            get { return mark.Style; }
            set { mark.Style = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [MinMaxValue(0, 20)]
        public int Width
        {
            get { return mark.Width; }
            set { mark.Width = value; OnPropertyChanged(); }
        }
        [Category("General")]
        [DisplayName("Visibility")]
        public bool Visibility
        {
            get { return mark.Visible; }
            set { mark.Visible = value; OnPropertyChanged(); }
        }
        [Category("General")]
        public bool Closed
        {
            // Reads the mark's IsClosed flag, so the grid reflects the mark even if it was closed
            // elsewhere.
            get { return mark.IsClosed; }
            // Raises the change under the name "Line type" rather than the property's own name.
            set { mark.IsClosed = value; OnPropertyChanged("Line type"); }
        }
        [Category("Start Point")]
        [DisplayName("Length")]
        [MinMaxValue(0, 100)]
        public int StartLength
        {
            get { return mark.StartHeadLength; }
            set { mark.StartHeadLength = value; OnPropertyChanged(); }
        }
        [Category("Start Point")]
        [DisplayName("Angle")]
        [MinMaxValue(0, 180)]
        public int StartAngle
        {
            get { return mark.StartHeadAngle; }
            set { mark.StartHeadAngle = value; OnPropertyChanged(); }
        }
        [Category("Start Point")]
        [DisplayName("Type")]
        public ImGearARTLineHeadType StartType
        {
            get { return mark.StartHeadType; }
            set { mark.StartHeadType = value; OnPropertyChanged(); }
        }
        [Category("End Point")]
        [DisplayName("Length")]
        [MinMaxValue(0, 100)]
        public int EndLength
        {
            get { return mark.EndHeadLength; }
            set { mark.EndHeadLength = value; OnPropertyChanged(); }
        }
        [Category("End Point")]
        [DisplayName("Angle")]
        [MinMaxValue(0, 180)]
        public int EndAngle
        {
            get { return mark.EndHeadAngle; }
            // Same pattern as the other head setters: the value goes to the mark, then the change
            // is raised.
            set { mark.EndHeadAngle = value; OnPropertyChanged();  }
        }
        [Category("End Point")]
        [DisplayName("Type")]
        public ImGearARTLineHeadType EndType
        {
            get { return mark.EndHeadType; }
            set { mark.EndHeadType = value; OnPropertyChanged(); }
        }
    }
}
