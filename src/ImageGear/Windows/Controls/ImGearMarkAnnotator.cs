/*
 * Hosts annotation of one page on a WPF canvas. Mouse presses, drags and releases go to the
 * registrar's current handler, which picks the tool that creates, resizes or moves marks. The
 * tools call back into this canvas as their view for the page's mark layer, zoom, stroke colour
 * and the per-type mark factories. Right-clicking rebuilds the ContextMenu template for the
 * selected mark under the mouse. The commands of that menu come back to OnCommandExecuted, which
 * acts through the handler and point stored when the menu opened. Page and PageDisplay must be set
 * before zoom queries or menus are used.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Display;
using App.Annotation.Tools;

namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// A canvas that lets the user create, select and edit the marks of a page.
    /// </summary>
    public class ImGearMarkAnnotator : Canvas, AnnotationViews.IAnnotationView
    {
        #region Commands

        // The menu handlers tell entries apart by these commands; ApplyMenuState and the
        // executed handler below give each one its meaning.
        public static readonly RoutedCommand UndoCommand = new RoutedCommand("UndoCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand RedoCommand = new RoutedCommand("RedoCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand CutCommand = new RoutedCommand("CutCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand CopyCommand = new RoutedCommand("CopyCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand PasteCommand = new RoutedCommand("PasteCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand ClearMarksCommand = new RoutedCommand("ClearMarksCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand ActualSizeCommand = new RoutedCommand("ActualSizeCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand FitWidthCommand = new RoutedCommand("FitWidthCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand FitPageCommand = new RoutedCommand("FitPageCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand ZoomInCommand = new RoutedCommand("ZoomInCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand ZoomOutCommand = new RoutedCommand("ZoomOutCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand RotateLeftCommand = new RoutedCommand("RotateLeftCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand RotateRightCommand = new RoutedCommand("RotateRightCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand FlipHorizontalCommand = new RoutedCommand("FlipHorizontalCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand FlipVerticalCommand = new RoutedCommand("FlipVerticalCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand PropertiesCommand = new RoutedCommand("PropertiesCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(ImGearMarkAnnotator));
        public static readonly RoutedCommand PrintCommand = new RoutedCommand("PrintCommand", typeof(ImGearMarkAnnotator));

        #endregion

        #region Data Members

        /// <summary>
        /// Owns the handler that every mouse override forwards to; it is built in the constructor
        /// with this annotator as its view and released on unload.
        /// </summary>
        private AnnotationViews.MarkControllerRegistrar registrar;
        /// <summary>
        /// Only stored here; the handler reads it back through MarkType when a press starts a new
        /// mark.
        /// </summary>
        private ImGearARTMarkType markType;
        /// <summary>
        /// Holds the last value given to SetReadOnly, which compares it with the new value before
        /// overwriting it.
        /// </summary>
        private bool readOnly;
        /// <summary>
        /// Stroke colour of mark previews; MarkCreationTool pairs it with GetAlpha, so previews are
        /// drawn opaque red unless this field changes.
        /// </summary>
        private Color strokeColor = Colors.Red;
        // The handler of the mark that the context menu was last opened for, and where.
        private MarkControllerBase menuHandler;
        /// <summary>
        /// Mouse position in annotator coordinates when the menu opened; the Properties entry opens
        /// its editor there.
        /// </summary>
        private Point menuPoint;

        #endregion

        #region Constructors

        public ImGearMarkAnnotator()
        {
            // Created first, since every mouse override goes through its handler.
            registrar = new AnnotationViews.MarkControllerRegistrar(this);

            // Only these sixteen commands are bound to OnCommandExecuted; Undo, Redo, SelectAll,
            // ClearMarks, ActualSize, FitWidth and FitPage get no binding here.
            RoutedCommand[] handled = new RoutedCommand[]
            {
                CutCommand, CopyCommand, PasteCommand, DeleteCommand, ZoomInCommand, ZoomOutCommand,
                RotateLeftCommand, RotateRightCommand, FlipHorizontalCommand, FlipVerticalCommand,
                PropertiesCommand, NextPageCommand, PreviousPageCommand, FirstPageCommand,
                LastPageCommand, PrintCommand
            };
            foreach (RoutedCommand command in handled)
            {
                // The bindings sit on the annotator; OnContextMenuOpening copies them into each
                // menu it builds.
                CommandBindings.Add(new CommandBinding(command, OnCommandExecuted));
            }

            // Unloading releases the registrar's controller.
            Unloaded += OnUnloaded;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs before a new mark is added to the page; a handler may replace or cancel it.
        /// </summary>
        public event ImGearMarkCreatingEventHandler MarkCreating;

        public void RaiseMarkCreating(ref ImGearMarkCreatingEventArgs e)
        {
            // Copied to a local so the null check and the call see the same delegate even if a
            // handler unsubscribes in between.
            ImGearMarkCreatingEventHandler handler = MarkCreating;
            if (handler != null)
            {
                // Handlers get the args object; MarkCreationTool then reads its Cancel and Mark to
                // decide whether a mark is added and which one.
                handler(this, e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// GetPageCount, GetCurrentPage and ShowProperties read it; a null Page counts as no pages.
        /// </summary>
        public ImGearPage Page { get; set; }

        /// <summary>
        /// Source of the mark layer, zoom and coordinate conversion; GetPageMark treats null as no
        /// page, but GetZoomInfo and FindSelectedMark's conversion dereference it.
        /// </summary>
        public ImGearPresentationPageDisplay PageDisplay { get; set; }

        public ImGearARTMarkType MarkType
        {
            get
            {
                return markType;
            }
            set
            {
                markType = value;
                // A read-only annotator stays read-only; the type applies once editing is back.
                if (!readOnly)
                {
                    // Runs on every assignment, even when the type is unchanged.
                    registrar.ReplaceController();
                }
            }
        }

        public Canvas Surface
        {
            get { return this; }
        }

        /// <summary>
        /// ActualWidth and ActualHeight stay 0 until WPF has laid the canvas out.
        /// </summary>
        public double ViewWidth
        {
            get { return ActualWidth; }
        }

        public double ViewHeight
        {
            get { return ActualHeight; }
        }

        public string Label
        {
            get { return Name; }
        }

        /// <summary>
        /// The interface hands out the same static command objects, so entries built from it
        /// compare equal in OnCommandExecuted.
        /// </summary>
        ICommand AnnotationViews.IAnnotationView.UndoCommand { get { return UndoCommand; } }
        ICommand AnnotationViews.IAnnotationView.RedoCommand { get { return RedoCommand; } }
        ICommand AnnotationViews.IAnnotationView.CutCommand { get { return CutCommand; } }
        ICommand AnnotationViews.IAnnotationView.CopyCommand { get { return CopyCommand; } }
        ICommand AnnotationViews.IAnnotationView.PasteCommand { get { return PasteCommand; } }
        ICommand AnnotationViews.IAnnotationView.DeleteCommand { get { return DeleteCommand; } }
        ICommand AnnotationViews.IAnnotationView.SelectAllCommand { get { return SelectAllCommand; } }
        ICommand AnnotationViews.IAnnotationView.ClearMarksCommand { get { return ClearMarksCommand; } }
        ICommand AnnotationViews.IAnnotationView.ActualSizeCommand { get { return ActualSizeCommand; } }
        ICommand AnnotationViews.IAnnotationView.FitWidthCommand { get { return FitWidthCommand; } }
        ICommand AnnotationViews.IAnnotationView.FitPageCommand { get { return FitPageCommand; } }
        ICommand AnnotationViews.IAnnotationView.ZoomInCommand { get { return ZoomInCommand; } }
        ICommand AnnotationViews.IAnnotationView.ZoomOutCommand { get { return ZoomOutCommand; } }
        ICommand AnnotationViews.IAnnotationView.RotateLeftCommand { get { return RotateLeftCommand; } }
        ICommand AnnotationViews.IAnnotationView.RotateRightCommand { get { return RotateRightCommand; } }
        ICommand AnnotationViews.IAnnotationView.FlipHorizontalCommand { get { return FlipHorizontalCommand; } }
        ICommand AnnotationViews.IAnnotationView.FlipVerticalCommand { get { return FlipVerticalCommand; } }
        ICommand AnnotationViews.IAnnotationView.PropertiesCommand { get { return PropertiesCommand; } }
        ICommand AnnotationViews.IAnnotationView.NextPageCommand { get { return NextPageCommand; } }
        ICommand AnnotationViews.IAnnotationView.PreviousPageCommand { get { return PreviousPageCommand; } }
        ICommand AnnotationViews.IAnnotationView.FirstPageCommand { get { return FirstPageCommand; } }
        ICommand AnnotationViews.IAnnotationView.LastPageCommand { get { return LastPageCommand; } }
        ICommand AnnotationViews.IAnnotationView.PrintCommand { get { return PrintCommand; } }

        #endregion

        #region View state

        public void SetInteractive(bool interactive)
        {
            Invalidate();
        }

        public void ResetView()
        {
            registrar.ResetController();
        }

        public void SetReadOnly(bool readOnly)
        {
            // Entering read-only closes the controller on every call, even when already read-only;
            // leaving it replaces the controller only if the stored flag was true, so passing
            // false to an editable annotator changes nothing.
            if (readOnly)
            {
                registrar.CloseController();
            }
            else if (this.readOnly)
            {
                registrar.ReplaceController();
            }
            // Stored last, because the branch above needs the previous value.
            this.readOnly = readOnly;
        }

        public bool IsReadOnly()
        {
            return readOnly;
        }

        public void Refresh()
        {
            registrar.Handler.HandleRefresh(this, EventArgs.Empty);
        }

        public void Invalidate()
        {
            InvalidateVisual();
        }

        public ImGearZoomInfo GetZoomInfo()
        {
            return PageDisplay.ZoomInfo;
        }

        /// <summary>
        /// Here only for the interface: the menu handlers call it before a cut or a copy, which
        /// change no zoom.
        /// </summary>
        public void ZoomIn()
        {
        }

        /// <summary>
        /// Here only for the interface, like ZoomIn.
        /// </summary>
        public void ZoomOut()
        {
        }

        public double GetZoomFactor()
        {
            // The horizontal factor stands for both axes; a display with a different vertical zoom
            // reports only the horizontal one.
            return GetZoomInfo().Horizontal;
        }

        public Color GetStrokeColor()
        {
            return strokeColor;
        }

        public byte GetAlpha()
        {
            // Fully opaque; MarkCreationTool copies this into the alpha channel of its preview
            // colour.
            return 255;
        }

        public double GetAngle()
        {
            return 0;
        }

        public bool HasSelection()
        {
            ImGearARTPage page = GetPageMark();
            // Without a page display there is no mark layer, so nothing can be selected.
            if (page == null)
            {
                return false;
            }
            // Stops at the first selected mark; an empty page gives false.
            foreach (ImGearARTMark mark in page)
            {
                if (page.MarkIsSelected(mark))
                {
                    return true;
                }
            }
            return false;
        }

        public int GetPageCount()
        {
            // At most one page, the Page property, always at index 0.
            return Page == null ? 0 : 1;
        }

        public int GetPageIndex()
        {
            return 0;
        }

        public ImGearPage GetCurrentPage()
        {
            return Page;
        }

        public bool CanUndo()
        {
            // No undo history is kept here, so CanUndo and CanRedo always report false.
            return false;
        }

        public bool CanRedo()
        {
            return false;
        }

        public bool IsDirty()
        {
            return false;
        }

        bool AnnotationViews.IAnnotationView.IsLoaded()
        {
            return IsLoaded;
        }

        /// <summary>
        /// The style of the dashed rectangle that shows a selection being dragged.
        /// </summary>
        public Style GetMarkStyle()
        {
            // A new Style is built on every call.
            Style style = new Style(typeof(Rectangle));
            style.Setters.Add(new Setter(Shape.StrokeProperty, Brushes.Black));
            // Dashes of 4 and gaps of 2, which WPF scales by the stroke thickness.
            style.Setters.Add(new Setter(Shape.StrokeDashArrayProperty, new DoubleCollection(new double[] { 4, 2 })));
            return style;
        }

        #endregion

        #region Mark factories

        public ImGearARTText GetTextMark()
        {
            return new ImGearARTText();
        }

        public ImGearARTRectangle GetRectangleMark()
        {
            return new ImGearARTRectangle();
        }

        public ImGearARTEllipse GetEllipseMark()
        {
            return new ImGearARTEllipse();
        }

        public ImGearARTLine GetLineMark()
        {
            return new ImGearARTLine();
        }

        public ImGearARTPolygon GetPolygonMark()
        {
            return new ImGearARTPolygon();
        }

        public ImGearARTPolyline GetPolylineMark()
        {
            return new ImGearARTPolyline();
        }

        public ImGearARTPolyRuler GetPolyRulerMark()
        {
            return new ImGearARTPolyRuler();
        }

        public ImGearARTPoint GetPointMark()
        {
            return new ImGearARTPoint();
        }

        public ImGearARTCurve GetCurveMark()
        {
            return new ImGearARTCurve();
        }

        /// <summary>
        /// A chain is created as a plain polyline, so it gets the polyline's controller by type
        /// name and the polyline menu handler in CreateMenuHandler.
        /// </summary>
        public ImGearARTPolyline GetChainMark()
        {
            return new ImGearARTPolyline();
        }

        public ImGearARTImage GetImageMark()
        {
            return new ImGearARTImage();
        }

        public ImGearARTRuler GetRulerMark()
        {
            return new ImGearARTRuler();
        }

        public ImGearARTProtractor GetProtractorMark()
        {
            return new ImGearARTProtractor();
        }

        public ImGearARTPage GetPageMark()
        {
            // Null only when no display is set; otherwise the display's ARTPage is cast to
            // ImGearARTPage.
            return PageDisplay == null ? null : (ImGearARTPage)PageDisplay.ARTPage;
        }

        #endregion

        #region Menu

        public void AddMenuItems(ref MenuItem menuItem)
        {
            // An entry ticked both ways toggles when clicked, so its new state is the value to set.
            menuItem.IsCheckable = true;
        }

        /// <summary>
        /// A menu opened where no selected mark lies offers only Paste: the other entries need a
        /// mark.
        /// </summary>
        public void ExtendMenu(ref MenuItem menuItem)
        {
            // Relies on OnContextMenuOpening having set menuHandler before any entry is extended.
            if (menuHandler.GetMark() == null && menuItem.Command != PasteCommand)
            {
                menuItem.IsEnabled = false;
            }
        }

        /// <summary>
        /// Copies a template entry without its children and tick, as CloneMenuItem expects.
        /// </summary>
        public object ConvertValue(object value)
        {
            MenuItem item = value as MenuItem;
            if (item != null)
            {
                // IsChecked and child items are not copied, so every clone starts unticked and
                // without children.
                return new MenuItem()
                {
                    Header = item.Header,
                    Command = item.Command,
                    CommandParameter = item.CommandParameter,
                    IsCheckable = item.IsCheckable
                };
            }
            if (value is Separator)
            {
                return new Separator();
            }
            // Any other value, such as a plain string header, passes through unchanged.
            return value;
        }

        /// <summary>
        /// A menu entry's position is its value: an int, or a string holding one; otherwise -1.
        /// </summary>
        public int FindIndex(object item)
        {
            int index;
            // Examples: 3 gives 3; "12" gives 12; " 7 " gives 7 because integer style allows
            // surrounding white space; 2.5 and "2.5" give -1; "-1" also gives -1, the same as a
            // failure.
            return TryGetIndex(item, out index) ? index : -1;
        }

        private static bool TryGetIndex(object item, out int index)
        {
            if (item is int)
            {
                index = (int)item;
                return true;
            }
            // When int.TryParse fails it overwrites this with 0, so callers may use index only
            // when the result is true.
            index = -1;
            string text = item as string;
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out index);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            // The ContextMenu set on the annotator is only a template, built through the handler
            // of the selected mark under the mouse; where there is none, only Paste is enabled.
            e.Handled = true;
            // Taken in annotator coordinates, as FindSelectedMark and ShowProperties expect.
            menuPoint = Mouse.GetPosition(this);
            if (ContextMenu == null)
            {
                // With no template there is nothing to clone, and the handled event still keeps
                // the default menu from opening.
                return;
            }

            ImGearARTMark mark = FindSelectedMark(menuPoint);
            // Replaced on every opening; OnCommandExecuted acts through whichever handler was set
            // last.
            menuHandler = mark == null ? new MarkControllerBase(this) : CreateMenuHandler(mark);
            ContextMenu menu = new ContextMenu();
            // The entries route their commands to the menu, not through the annotator.
            menu.CommandBindings.AddRange(CommandBindings);
            foreach (object item in ContextMenu.Items)
            {
                // Each template entry goes through the handler of the chosen mark, which returns
                // what the new menu holds.
                menu.Items.Add(menuHandler.CloneMenuItem(item));
            }
            // Opened by hand against the annotator, in place of the menu the handled event
            // suppressed.
            menu.PlacementTarget = this;
            menu.IsOpen = true;
        }

        private MarkControllerBase CreateMenuHandler(ImGearARTMark mark)
        {
            // The checks run in this order and the first match wins; a mark of none of these types
            // gets the base handler bound to that mark.
            if (mark is ImGearARTPolyline)
            {
                return new AnnotationMenus.PolylineMenuHandler(this, (ImGearARTPolyline)mark);
            }
            if (mark is ImGearARTPolygon)
            {
                return new AnnotationMenus.PolygonMenuHandler(this, (ImGearARTPolygon)mark);
            }
            if (mark is ImGearARTPolyRuler)
            {
                return new AnnotationMenus.PolyRulerMenuHandler(this, (ImGearARTPolyRuler)mark);
            }
            if (mark is ImGearARTText)
            {
                return new AnnotationMenus.TextMenuHandler(this, (ImGearARTText)mark);
            }
            if (mark is ImGearARTCurve)
            {
                return new App.Annotation.Tools.CurveMarkController(this, (ImGearARTCurve)mark);
            }
            if (mark is ImGearARTEllipse)
            {
                return new App.Annotation.Tools.EllipseMarkController(this, (ImGearARTEllipse)mark);
            }
            if (mark is ImGearARTLine)
            {
                return new LineMarkController(this, (ImGearARTLine)mark);
            }
            if (mark is ImGearARTImage)
            {
                return new ImageViewMenuController(this, (ImGearARTImage)mark);
            }
            return new MarkControllerBase(this, mark);
        }

        private void OnCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Commands that arrive before any menu has opened find no handler; they get one
            // without a mark, so only Paste acts.
            MarkControllerBase handler = menuHandler;
            object parameter = e.Parameter;
            int index;
            bool flag;
            if (handler == null)
            {
                handler = new MarkControllerBase(this);
            }
            // Paste is tested first because it is the only command that needs no mark.
            if (e.Command == PasteCommand)
            {
                handler.PasteMarks();
            }
            else if (handler.GetMark() == null)
            {
                // Without a mark the method returns before the final Invalidate, so nothing is
                // repainted.
                return;
            }
            else if (e.Command == CutCommand)
            {
                handler.CutMarks();
            }
            else if (e.Command == CopyCommand)
            {
                handler.CopyMarks();
            }
            else if (e.Command == DeleteCommand)
            {
                handler.RemoveMarks();
            }
            else if (e.Command == ZoomInCommand && TryGetIndex(parameter, out index))
            {
                // Each command stands for one mark setting. For example, ZoomIn with parameter 3
                // or "3" sets width 3, RotateRight with a pen style sets that style, and NextPage
                // without a parameter sets closed from the clicked entry's new tick.
                handler.SetWidth(index);
            }
            else if (e.Command == RotateRightCommand && parameter is ImGearARTPenStyle)
            {
                handler.SetStyle((ImGearARTPenStyle)parameter);
            }
            else if (e.Command == ZoomOutCommand && parameter is ImGearARTLineHeadType)
            {
                handler.SetStartHeadType((ImGearARTLineHeadType)parameter);
            }
            else if (e.Command == RotateLeftCommand && parameter is ImGearARTLineHeadType)
            {
                handler.SetEndHeadType((ImGearARTLineHeadType)parameter);
            }
            else if (e.Command == NextPageCommand && TryGetFlag(e, out flag))
            {
                handler.SetClosed(flag);
            }
            else if (e.Command == FlipHorizontalCommand && TryGetIndex(parameter, out index))
            {
                handler.SetPrecision(index);
            }
            else if (e.Command == PreviousPageCommand && TryGetIndex(parameter, out index))
            {
                handler.SetStartLineLength(index);
            }
            else if (e.Command == FirstPageCommand && TryGetIndex(parameter, out index))
            {
                handler.SetEndLineLength(index);
            }
            else if (e.Command == FlipVerticalCommand && parameter is ImGearOrientationModes)
            {
                handler.SetOrientation((ImGearOrientationModes)parameter);
            }
            else if (e.Command == LastPageCommand && TryGetFlag(e, out flag))
            {
                handler.SetBorderShading(flag);
            }
            else if (e.Command == PrintCommand && parameter is ImGearARTPinAlignment)
            {
                handler.SetPinAlignment((ImGearARTPinAlignment)parameter);
            }
            else if (e.Command == PropertiesCommand && parameter is ImGearFitModes)
            {
                // Properties is tested twice: a fit-mode parameter sets the fit mode, while a null
                // parameter opens the mark's editor at the point where the menu opened.
                handler.SetFitMode((ImGearFitModes)parameter);
            }
            else if (e.Command == PropertiesCommand && parameter == null)
            {
                ShowProperties(handler.GetMark(), menuPoint);
            }
            // Also reached for an unmatched command or a parameter of the wrong type, which then
            // only repaints.
            Invalidate();
        }

        /// <summary>
        /// A bool parameter, else the new tick of the clicked entry.
        /// </summary>
        private static bool TryGetFlag(ExecutedRoutedEventArgs e, out bool flag)
        {
            MenuItem item = e.OriginalSource as MenuItem;
            if (e.Parameter is bool)
            {
                flag = (bool)e.Parameter;
                return true;
            }
            // A checkable MenuItem toggles before its command runs, so IsChecked already holds the
            // entry's new state.
            flag = item != null && item.IsChecked;
            // Only a null parameter from a menu entry counts here; a string such as "true", or any
            // other value, returns false, and the flag is then not used.
            return e.Parameter == null && item != null;
        }

        #endregion

        #region Marks and input

        /// <summary>
        /// The topmost selected mark whose device bounds hold the point, or null.
        /// </summary>
        private ImGearARTMark FindSelectedMark(Point point)
        {
            ImGearARTPage page = GetPageMark();
            if (page == null)
            {
                return null;
            }
            ImGearARTMark found = null;
            foreach (ImGearARTMark mark in page)
            {
                // Bounds are in image coordinates; both corners are converted to the device space
                // that mouse points use.
                ImGearRectangle bounds = mark.Bounds;
                ImGearDoublePoint[] corners = new ImGearDoublePoint[]
                {
                    new ImGearDoublePoint(bounds.Left, bounds.Top),
                    new ImGearDoublePoint(bounds.Right, bounds.Bottom)
                };
                PageDisplay.ConvertCoordinates(this, ImGearCoordConvModes.IMAGE_TO_DEVICE, corners);
                // A Rect built from two points spans them in either order, so a flip or rotation
                // that swaps the corners still gives a valid rectangle.
                Rect rect = new Rect(new Point(corners[0].X, corners[0].Y), new Point(corners[1].X, corners[1].Y));
                if (rect.Contains(point) && page.MarkIsSelected(mark))
                {
                    // Later marks overwrite earlier ones, so the last selected hit in page order
                    // is returned.
                    found = mark;
                }
            }
            return found;
        }

        private void ShowProperties(ImGearARTMark mark, Point point)
        {
            // The controller registered for the mark's type name supplies the editor; a type
            // without one, or a controller without a window, opens nothing.
            ImGearAnnotatorMarkController controller = ImGearAnnotatorMarkController.GetCustomController(mark.GetType().Name);
            IImGearMarkEditorWindow window = controller == null ? null : controller.GetPropertiesWindow();
            if (window == null)
            {
                return;
            }
            MarkEditorWindow editor = window as MarkEditorWindow;
            if (editor != null && Page != null)
            {
                // Only a MarkEditorWindow receives the page's image resolution; other editors get
                // just the mark and the point.
                editor.PageResolution = Page.DIB.ImageResolution;
            }
            // Placed at the screen position of the click, converted from annotator coordinates.
            window.Show(mark, PointToScreen(point));
            Invalidate();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point point = e.GetPosition(this);
            // Captured so that moves and the release still reach this canvas when the mouse leaves
            // it during a drag.
            CaptureMouse();
            // A second quick press goes only to OnDoubleClick, not to OnPress; a third has
            // ClickCount 3 and counts as an ordinary press again.
            if (e.ClickCount == 2)
            {
                registrar.Handler.OnDoubleClick(point.X, point.Y);
                // Checked after the handler has run, so while it still reports drawing, the double
                // click opens no editor.
                ImGearARTMark mark = registrar.IsDrawing ? null : FindSelectedMark(point);
                if (mark != null)
                {
                    ShowProperties(mark, point);
                }
            }
            else
            {
                registrar.Handler.OnPress(point.X, point.Y);
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point point = e.GetPosition(this);
            // With the button down the move is a drag for the active tool; otherwise it goes to
            // OnMove as hover feedback.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                registrar.Handler.OnDrag(point.X, point.Y);
            }
            else
            {
                registrar.Handler.OnMove(point.X, point.Y);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Point point = e.GetPosition(this);
            // The handler sees the release while capture still holds; capture is given up only
            // afterwards.
            registrar.Handler.OnRelease(point.X, point.Y);
            ReleaseMouseCapture();
            e.Handled = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            registrar.ReleaseController();
        }

        #endregion
    }
}
