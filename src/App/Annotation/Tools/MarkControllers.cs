/*
 * Connects ImageGear ART annotation marks to a page view and its context menu. MarkControllerBase
 * holds the view and an optional mark; its clipboard and z-order methods act on the view's ART
 * page and then call SetInteractive on the view. CloneMenuItem copies a menu tree and calls
 * ApplyMenuState on each copied item, which subclasses override to check entries that match their
 * mark's width, pen style or line heads. The curve, ellipse and line controllers return their own
 * typed mark from GetMark and override only the setters they support, so the rest stay no-ops.
 * PolylineMarkController instead extends the library's poly controller and moves a point mark to
 * the last input point, while SelectionOverlay, StringResolver and MeasurementUnitMap supply a
 * selection rectangle, cached strings looked up by id, and unit names mapped to measurement units.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Display;
using ImageGear.Windows.Controls;
using AnnotationViews;
using App.Encoding;

namespace App.Annotation.Tools {
    /// <summary>
    /// The subclasses shown pass only the view to the base constructor, so m_Mark stays null for
    /// them and each overrides GetMark; the base methods call GetMark rather than reading m_Mark,
    /// so they act on the subclass's typed mark.
    /// </summary>
    internal class MarkControllerBase
    {
        #region Data Members
        
        /// <summary>
        /// Protected so subclasses can compare menu commands against the view's command objects and
        /// call FindIndex on it.
        /// </summary>
        protected IAnnotationView m_PageView;
        /// <summary>
        /// Set only by the two-argument constructor and read only through the base GetMark.
        /// </summary>
        private ImGearARTMark m_Mark;
        #endregion

        #region Constructors

        /// <summary>
        /// With this constructor the base GetMark returns null, so CutMarks does nothing unless a
        /// subclass overrides GetMark.
        /// </summary>
        public MarkControllerBase(IAnnotationView pageView)
        {
            m_PageView = pageView;
            this.m_Mark = null;
        }

        public MarkControllerBase(IAnnotationView pageView, ImGearARTMark mark)
        {
            m_PageView = pageView;
            this.m_Mark = mark;
        }
        #endregion

        #region Methods
        public virtual ImGearARTMark GetMark()
        {
            return this.m_Mark;
        }

        /// <summary>
        /// The result is used as the copied menu entry, so for a MenuItem input the view's
        /// ConvertValue must return a MenuItem or the cast in CloneMenuItem throws
        /// InvalidCastException.
        /// </summary>
        protected object ResolveItem(object item)
        {
            return m_PageView.ConvertValue(item);
        }

        /// <summary>
        /// The item is passed by ref, so AddMenuItems may replace the caller's reference as well as
        /// change it.
        /// </summary>
        protected void UpdateMenuItem(ref MenuItem menuItem)
        {
            m_PageView.AddMenuItems(ref menuItem);
        }

        /// <summary>
        /// Recursive copy: a MenuItem is resolved into a copy, given its check state by
        /// ApplyMenuState, and then gets a clone of each MenuItem child and a resolved copy of each
        /// Separator child; children of any other type are dropped. A lone Separator is resolved
        /// without ApplyMenuState, and any other input yields a new MenuItem whose header comes
        /// from ControllerStrings.
        /// </summary>
        public object CloneMenuItem(object item)
        {
            if (item is MenuItem)
            {
                MenuItem copy = (MenuItem)ResolveItem(item);
                ApplyMenuState(ref copy);
                // Children are read from the original item and the clones are added to the copy's
                // Items, so the copy's check states come from this controller's mark rather than
                // from the source menu.
                foreach (Object child in ((MenuItem)item).Items)
                {
                    if (child is MenuItem)
                    {
                        Object childCopy = CloneMenuItem(child);
                        copy.Items.Add(childCopy);
                    }
                    else if (child is Separator)
                    {
                        copy.Items.Add(ResolveItem(child));
                    }
                }
                return copy;
            }
            else if (item is Separator)
            {
                return ResolveItem(item);
            }
            else
            {
                return new MenuItem()
                {
                    Header = ControllerStrings.DecodeString(350159588)
                };
            }
        }

        /// <summary>
        /// This is the only mark operation here that checks GetMark for null. ZoomIn runs on the
        /// view before MarkCut, and interactivity is then turned off.
        /// </summary>
        public virtual void CutMarks()
        {
            if (GetMark() != null)
            {
                var page = (ImGearARTPage)m_PageView.PageDisplay.ARTPage;
                m_PageView.ZoomIn();
                page.MarkCut(GetMark());
                m_PageView.SetInteractive(false);
            }
        }

        /// <summary>
        /// Unlike CutMarks, it has no null check and leaves the view's interactive state unchanged.
        /// </summary>
        public virtual void CopyMarks()
        {
            var page = (ImGearARTPage)m_PageView.PageDisplay.ARTPage;
            m_PageView.ZoomIn();
            page.MarkCopy(GetMark());
        }

        /// <summary>
        /// Does not use GetMark, so it behaves the same on every controller, including one without
        /// a mark.
        /// </summary>
        public virtual void PasteMarks()
        {
            var page = (ImGearARTPage)m_PageView.PageDisplay.ARTPage;
            page.PasteMarks();
            m_PageView.SetInteractive(false);
        }

        /// <summary>
        /// Like CutMarks and PasteMarks, this passes false to SetInteractive, while the z-order
        /// methods below pass true.
        /// </summary>
        public virtual void RemoveMarks()
        {
            var page = (ImGearARTPage)m_PageView.PageDisplay.ARTPage;
            page.MarkRemove(GetMark());
            m_PageView.SetInteractive(false);
        }

        public virtual void BringMarksToFront()
        {
            var page = (ImGearARTPage)m_PageView.PageDisplay.ARTPage;
            page.MarkBringToFront(GetMark());
            m_PageView.SetInteractive(true);
        }

        public virtual void SendMarksToBack()
        {
            var page = (ImGearARTPage)m_PageView.PageDisplay.ARTPage;
            page.MarkSendToBack(GetMark());
            m_PageView.SetInteractive(true);
        }

        /// <summary>
        /// The default defers to the view's ExtendMenu. Each subclass calls it for any command it
        /// does not handle itself.
        /// </summary>
        protected virtual void ApplyMenuState(ref MenuItem menuItem)
        {
            m_PageView.ExtendMenu(ref menuItem);
        }

        /// <summary>
        /// Empty defaults let callers invoke any setter on any controller. Only the subclass
        /// overrides change a mark, and a setter that is not overridden is silently ignored.
        /// </summary>
        public virtual void SetWidth(int width) { }
        public virtual void SetStartHeadType(ImGearARTLineHeadType headType) { }
        public virtual void SetEndHeadType(ImGearARTLineHeadType headType) { }
        public virtual void SetStyle(ImGearARTPenStyle style) { }
        public virtual void SetPrecision(int precision) { }
        public virtual void SetOrientation(ImGearOrientationModes orientation) { }
        public virtual void SetFitMode(ImGearFitModes fitMode) { }
        public virtual void SetClosed(bool closed) { }
        public virtual void SetStartLineLength(int length) { }
        public virtual void SetEndLineLength(int length) { }
        public virtual void SetBorderShading(bool shading) { }
        public virtual void SetPinAlignment(ImGearARTPinAlignment alignment) { }
        #endregion
    }

    /// <summary>
    /// Controls an ImGearARTCurve. The base constructor gets no mark, so all curve access goes
    /// through m_Curve and the overridden GetMark.
    /// </summary>
    internal class CurveMarkController: MarkControllerBase
    {
        #region Constructors
        public CurveMarkController(IAnnotationView pageView, ImGearARTCurve curve)
            : base(pageView)
        {
            this.m_Curve = curve;
        }
        #endregion
    #region Methods
        /// <summary>
        /// ZoomInCommand entries carry a width, which FindIndex turns into an index. For example,
        /// if FindIndex returns 2 and the curve's Width is 2, that entry is checked.
        /// RotateRightCommand entries carry a pen style. This method only ever sets IsChecked to
        /// true and never clears it.
        /// </summary>
        protected override void ApplyMenuState(ref MenuItem menuItem)
        {
            Int32 index;
            if (menuItem.Command == this.m_PageView.ZoomInCommand)
            {
                index = this.m_PageView.FindIndex(menuItem.CommandParameter);
                // A negative index means the parameter was not found. The entry is left as it is,
                // and the base method is not called.
                if (index < 0)
                    return;
                    
                if (this.m_Curve.Width == index)
                    menuItem.IsChecked = true;
            }
            else if (menuItem.Command == this.m_PageView.RotateRightCommand)
            {
                if (menuItem.CommandParameter is ImGearARTPenStyle)
                {
                    ImGearARTPenStyle style = (ImGearARTPenStyle) menuItem.CommandParameter;
                    if (this.m_Curve.Style == style)
                        menuItem.IsChecked = true;
                }
            }
            else
                base.ApplyMenuState(ref menuItem);
        }

        /// <summary>
        /// Negative widths are ignored without a call to SetInteractive, so the view is not updated
        /// for them.
        /// </summary>
        public override void SetWidth(int width)
        {
            if (width >= 0)
            {
                this.m_Curve.Width = width;
                this.m_PageView.SetInteractive(true);
            }
        }

        public override void SetStyle(ImGearARTPenStyle style)
        {
            this.m_Curve.Style = style;
            this.m_PageView.SetInteractive(true);
        }

        public override ImGearARTMark GetMark()
        {
            return this.m_Curve;
        }
    
        #endregion

        #region Data Members
        private ImGearARTCurve m_Curve;
        #endregion
    }

    /// <summary>
    /// Derives from the library's ImGearAnnotatorPolyController rather than MarkControllerBase.
    /// Every override here treats the mark as an ImGearARTPoint and ignores the controller data
    /// argument.
    /// </summary>
    internal class PolylineMarkController: ImGearAnnotatorPolyController
    {
        public PolylineMarkController()
        {
        }

        /// <summary>
        /// The mark must be an ImGearARTPoint: for any other type `as` yields null and setting X
        /// throws NullReferenceException.
        /// </summary>
        public override void Resize(ImGearARTMark mark, ImGearPoint point, ImGearAnnotatorMarkControllerData data)
        {
            ImGearARTPoint pointMark = mark as ImGearARTPoint;
            pointMark.X = point.X;
            pointMark.Y = point.Y;
        }

        public override IImGearMarkEditorWindow GetPropertiesWindow()
        {
            return new MarkEditorWindow();
        }

        /// <summary>
        /// Only the last point counts. For points (10,5) and (40,20), the mark is placed at
        /// (40,20). An empty sequence makes the index -1 and throws IndexOutOfRangeException.
        /// </summary>
        public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData data)
        {
            ImGearPoint[] pointArray = ImGearAnnotatorMarkController.ToPointArray(points);
            ((ImGearARTPoint) mark).X = pointArray[pointArray.Length - 1].X;
            ((ImGearARTPoint) mark).Y = pointArray[pointArray.Length - 1].Y;
            return mark;
        }

        /// <summary>
        /// Accepts any point sequence, so the empty-input case is left to CreateMark.
        /// </summary>
        public override Boolean CanCreateMark(IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData data)
        {
            return true;
        }

        /// <summary>
        /// Does the same as DrawInProgressMark, so the finished mark ends up where the in-progress
        /// preview was.
        /// </summary>
        public override ImGearARTMark CreateMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData data)
        {
            ImGearPoint[] pointArray = ImGearAnnotatorMarkController.ToPointArray(points);
            ((ImGearARTPoint) mark).X = pointArray[pointArray.Length - 1].X;
            ((ImGearARTPoint) mark).Y = pointArray[pointArray.Length - 1].Y;
            return mark;
        }
    }

/// <summary>
/// Unlike a curve or line, an ellipse's width and style live on its Border, which may be null, so
/// every access here handles a missing border.
/// </summary>
internal class EllipseMarkController : MarkControllerBase
    {
        #region Constructors
        public EllipseMarkController(IAnnotationView pageView, ImGearARTEllipse ellipse)
            : base(pageView)
        { 
            this.m_Ellipse = ellipse;
        }
#endregion

        #region Methods
        /// <summary>
        /// With no border, only the entry whose index is 0 is checked as the width, and no pen
        /// style entry is checked.
        /// </summary>
        protected override void ApplyMenuState(ref MenuItem menuItem)
        {
            if (menuItem.Command == m_PageView.ZoomInCommand)
            {
                Int32 index = m_PageView.FindIndex(menuItem.CommandParameter);
                if (index >= 0)
                {
                    if (this.m_Ellipse.Border != null)
                    {
                        if (this.m_Ellipse.Border.Width == index)
                            menuItem.IsChecked = true;
                    }
                    else
                    {
                        if (index == 0)
                            menuItem.IsChecked = true;
                    }
                }
            }
            else if (menuItem.Command == m_PageView.RotateRightCommand)
            {
                if (menuItem.CommandParameter is ImGearARTPenStyle)
                {
                    ImGearARTPenStyle style = (ImGearARTPenStyle) menuItem.CommandParameter;
                    if (this.m_Ellipse.Border != null)
                    {
                        if (this.m_Ellipse.Border.Style == style)
                            menuItem.IsChecked = true;
                    }
                }
            }
            else
                base.ApplyMenuState(ref menuItem);
        }

        /// <summary>
        /// A missing border is created black with width 0, and the requested width is applied right
        /// after. Negative widths are ignored and do not create a border.
        /// </summary>
        public override void SetWidth(int width)
        {
            if (width >= 0)
            {
                if (this.m_Ellipse.Border == null)
                    this.m_Ellipse.Border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 0);
                this.m_Ellipse.Border.Width = width;
                this.m_PageView.SetInteractive(true);
            }
        }

        /// <summary>
        /// A missing border is created black with width 1 here, not 0 as in SetWidth, so setting
        /// only a style leaves the border visible.
        /// </summary>
        public override void SetStyle(ImGearARTPenStyle style)
        {
            if (this.m_Ellipse.Border == null)
                this.m_Ellipse.Border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1);
            this.m_Ellipse.Border.Style = style;
            this.m_PageView.SetInteractive(true);
        }

        public override ImGearARTMark GetMark()
        {
            return this.m_Ellipse;
        }

        #endregion

        #region Data Members
        private ImGearARTEllipse m_Ellipse;
        #endregion
    }

    /// <summary>
    /// Controls an ImGearARTLine, handling width, pen style and both head types.
    /// </summary>
    internal class LineMarkController : MarkControllerBase
    {
        #region Constructors
        public LineMarkController(IAnnotationView pageView, ImGearARTLine line)
            : base(pageView)
        {
            this.m_Line = line;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The four commands map to four properties: ZoomInCommand to width, RotateRightCommand to
        /// pen style, ZoomOutCommand to start head and RotateLeftCommand to end head. Each head
        /// branch checks that the parameter's type is ImGearARTLineHeadType before casting.
        /// </summary>
        protected override void ApplyMenuState(ref MenuItem menuItem)
        {
            if (menuItem.Command == m_PageView.ZoomInCommand)
            {
                Int32 index = m_PageView.FindIndex(menuItem.CommandParameter);
                if (index >=0)
                {
                    if (this.m_Line.Width == index)
                        menuItem.IsChecked = true;
                }
            }
            else if (menuItem.Command == m_PageView.RotateRightCommand)
            {
                if (menuItem.CommandParameter is ImGearARTPenStyle)
                {
                    ImGearARTPenStyle style = (ImGearARTPenStyle) menuItem.CommandParameter;
                    if (this.m_Line.Style == style)
                        menuItem.IsChecked = true;
                }
            }
            else if (menuItem.Command == m_PageView.ZoomOutCommand)
            {
                if (menuItem.CommandParameter is ImGearARTLineHeadType)
                {
                    ImGearARTLineHeadType startHead = (ImGearARTLineHeadType) menuItem.CommandParameter;
                    if (this.m_Line.StartHeadType == startHead)
                        menuItem.IsChecked = true;
                }
            }
            else if (menuItem.Command == m_PageView.RotateLeftCommand)
            {
                if (menuItem.CommandParameter is ImGearARTLineHeadType)
                {
                    ImGearARTLineHeadType endHead = (ImGearARTLineHeadType) menuItem.CommandParameter;
                    if (this.m_Line.EndHeadType == endHead)
                        menuItem.IsChecked = true;
                }
            }
            else
                base.ApplyMenuState(ref menuItem);
        }

        public override void SetWidth(int width)
        {
            if (width >= 0)
            {
                this.m_Line.Width = width;
                this.m_PageView.SetInteractive(true);
            }
        }

        public override void SetStartHeadType(ImGearARTLineHeadType headType)
        {
            this.m_Line.StartHeadType = headType;
            this.m_PageView.SetInteractive(true);
        }

        public override void SetEndHeadType(ImGearARTLineHeadType headType)
        {
            this.m_Line.EndHeadType = headType;
            this.m_PageView.SetInteractive(true);
        }

        public override void SetStyle(ImGearARTPenStyle style)
        {
            this.m_Line.Style = style;
            this.m_PageView.SetInteractive(true);
        }

        public override ImGearARTMark GetMark()
        {
            return this.m_Line;
        }
    
        #endregion

        #region Data Members
        private ImGearARTLine m_Line;
        #endregion
    }
}

namespace AnnotationViews {

/// <summary>
/// Keeps one Canvas for its whole lifetime and moves it on and off a view's Surface. Each rectangle
/// it draws uses the Style given to the constructor.
/// </summary>
class SelectionOverlay
{
    public SelectionOverlay(Style rectangleStyle) { m_RectangleStyle = rectangleStyle; }

    /// <summary>
    /// The Contains check adds the canvas to the surface only once over repeated calls. Clearing
    /// the canvas first means it shows only the newest rectangle.
    /// </summary>
    public void ShowOverlay(IAnnotationView view, ImGearPoint[] points)
    {
        if (view == null)
            return;

        if (view.Surface == null)
            return;

        if (!view.Surface.Children.Contains(m_Canvas))
            view.Surface.Children.Add(m_Canvas);

        m_Canvas.Children.Clear();

        AddRectangle(points);
    }

    /// <summary>
    /// Clears the canvas before removing it, so a later ShowOverlay starts with an empty canvas.
    /// </summary>
    public void HideOverlay(IAnnotationView view)
    {
        if (view == null)
            return;

        if (view.Surface == null)
            return;

        m_Canvas.Children.Clear();
        view.Surface.Children.Remove(m_Canvas);
    }

    /// <summary>
    /// The first two points are opposite corners, in any order. For (10,20) and (4,25) the
    /// rectangle sits at left 4, top 20 and is 7 wide and 6 high, since the +1 counts both edge
    /// pixels. With fewer than two points nothing is drawn. The rectangle is not hit-test visible,
    /// so mouse input passes through it.
    /// </summary>
    void AddRectangle(ImGearPoint[] points)
    {
        if (points.Length > 1)
        {
            Rectangle rectangle = new Rectangle();
            rectangle.IsHitTestVisible = false;
            Canvas.SetLeft(rectangle, Math.Min(points[0].X, points[1].X));
            Canvas.SetTop(rectangle, Math.Min(points[0].Y, points[1].Y));
            rectangle.Width = Math.Abs(points[1].X - points[0].X) + 1;
            rectangle.Height = Math.Abs(points[1].Y - points[0].Y) + 1;
            rectangle.Style = m_RectangleStyle;
            m_Canvas.Children.Add(rectangle);
        }
    }

    private Style m_RectangleStyle ;
    private Canvas m_Canvas = new Canvas();
}

/// <summary>
/// Turns an integer id into a string by XORing a stored character table with a key built from the
/// executing assembly's public key token. Each result is cached.
/// </summary>
internal sealed class StringResolver {
    #region Methods
    /// <summary>
    /// The id is XORed with a constant to give a slot from 0 to 16, which is checked in the cache
    /// first. An id whose slot falls outside that range throws on the cache lookup.
    /// </summary>
    internal static string GetString(Int32 id)
    {
        Int32 index = id ^ 350159593;
        String cached;
        if ((cached = s_Cache[index]) != null)
            return cached;

        String encoded;
        switch (index)
        {
            default:
                encoded = null;
                break;
            case 0:
                encoded = "";
                break;
            case 1:
                encoded = "";
                break;
            case 2:
                encoded = "୭ஸ\u000F\u0AF6";
                break;
            case 3:
                encoded = "";
                break;
            case 4:
                encoded = "";
                break;
            case 5:
                encoded = "\u0B84\u0013૮ടࣲ";
                break;
            case 6:
                encoded = "പ࣯ෟڗୌ";
                break;
            case 7:
                encoded = "";
                break;
            case 8:
                encoded = "";
                break;
            case 9:
                encoded = "࣮\u0DD7ڔଢ଼";
                break;
            case 10:
                encoded = "";
                break;
            case 11:
                encoded = "ڷ";
                break;
            case 12:
                encoded = "";
                break;
            case 13:
                encoded = "\u0B84\u0003૦";
                break;
            case 14:
                encoded = "ഗࣩ";
                break;
            case 15:
                encoded = "૯";
                break;
            case 16:
                encoded = "\u0D98ۗଖ";
                break;
        }
        // Each character is XORed with the key character at (i + id) modulo the key length, so the
        // same table entry gives a different result for a different id. If the assembly has no
        // public key token, the key is empty and decoding any non-empty entry throws
        // DivideByZeroException.
        var source = encoded;
        var length = source.Length;
        var decoded = new Char[length];
        var key = StringResolver.s_Key;
        var keyLength = key.Length;
        for (Int32 i = 0; i < length; ++i)
            decoded[i] = (Char) (source[i] ^ key[(i + id) % keyLength]);

        cached = new String(decoded);
        s_Cache[index] = cached;
        return cached;
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Each token byte b becomes the character b XOR (b shifted left by 4). For example, byte 0x12
    /// gives 0x12 ^ 0x120 = 0x132.
    /// </summary>
    static StringResolver()
    {
        Byte[] token;
        Int32 length = (token = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()).Length;
        var keyChars = new Char[length];
        for (Int32 i = 0; i < length; ++i)
        {
            Char[] target = keyChars;
            Int32 position = i;
            Int32 value = token[i] & 0xFF;
            target[position] = (Char)(value ^ (value << 4));
        }

        s_Key = keyChars;
        // Seventeen slots, one for each case from 0 to 16 in GetString. A null slot means that
        // slot has not been decoded yet.
        s_Cache = new String[17];
    }
    #endregion

    #region Data Members
    private static readonly Char[] s_Key;
    private static readonly String[] s_Cache;
    #endregion
}

/// <summary>
/// Maps unit names to ImGearARTMeasurementUnit values, with the names taken from three string
/// sources. Dictionary.Add throws ArgumentException if any two names come out equal, so each lookup
/// must produce a distinct name.
/// </summary>
class MeasurementUnitMap : Dictionary<String, ImGearARTMeasurementUnit>
{
    public MeasurementUnitMap()
    {
        Add(ShapeStrings.DecodeString(350159603), ImGearARTMeasurementUnit.Pixel);
        Add(ControllerStrings.DecodeString(350159590), ImGearARTMeasurementUnit.Inch);
        Add(ShapeStrings.DecodeString(350159610), ImGearARTMeasurementUnit.Foot);
        Add(AnnotatorStrings.DecodeString(350159610), ImGearARTMeasurementUnit.Yard);
        Add(StringResolver.GetString(350159591), ImGearARTMeasurementUnit.Mile);
        Add(ShapeStrings.DecodeString(350159602), ImGearARTMeasurementUnit.Micrometer);
        Add(ControllerStrings.DecodeString(350159609), ImGearARTMeasurementUnit.Millimeter);
        Add(ShapeStrings.DecodeString(350159613), ImGearARTMeasurementUnit.Centimeter);
        Add(AnnotatorStrings.DecodeString(350159613), ImGearARTMeasurementUnit.Decimeter);
        Add(StringResolver.GetString(350159590), ImGearARTMeasurementUnit.Meter);
        Add(ShapeStrings.DecodeString(350159605), ImGearARTMeasurementUnit.Dekameter);
        Add(ControllerStrings.DecodeString(350159608), ImGearARTMeasurementUnit.Kilometer);
    }
}
}
