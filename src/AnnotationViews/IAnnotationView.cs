/*
 * Defines the viewer contract that annotation tools work against: page and display access, zoom
 * and view size, drawing state, typed mark accessors and the command set a host binds to its UI.
 * It builds on IImGearScrollableView, so any implementation is also a scrollable view. Overlay
 * code such as MarkRenderer draws on Surface, and AnnotationPresenter reads GetMarkStyle to style
 * its selection overlay.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using ImageGear.Core;
using ImageGear.Display;
using ImageGear.ART;
using ImageGear.Windows.Controls;

namespace AnnotationViews
{
	/// <summary>
	/// Represents a single Viewer in ImageGear Document Viewer.
	/// </summary>
	interface IAnnotationView : IImGearScrollableView
	{
        void SetInteractive(bool interactive);
        void ResetView();
        void ZoomIn();
        /// <summary>
        /// Both menu methods take the item by ref, so an implementation may replace the caller's
        /// MenuItem instead of only adding to it.
        /// </summary>
        void AddMenuItems(ref MenuItem menuItem);
        void ExtendMenu(ref MenuItem menuItem);
        object ConvertValue(object value);
        int FindIndex(object item);

        ImGearPage Page { get; set; }
        ImGearPresentationPageDisplay PageDisplay { get; set; }

        /// <summary>
        /// Gets ImGearZoomInfo object which represents current zoom settings.
        /// </summary>
        ImGearZoomInfo GetZoomInfo();

        /// <summary>
        /// Canvas that preview layers are added to and removed from; MarkRenderer does nothing when
        /// this is null.
        /// </summary>
        Canvas Surface { get; }
        double ViewWidth { get; }
        double ViewHeight { get; }

        void Refresh();

		Cursor Cursor { get; set; }

        void Invalidate();
        void ZoomOut();
        Color GetStrokeColor();
        byte GetAlpha();
        bool IsReadOnly();
        double GetAngle();
        bool HasSelection();
        int GetPageCount();
        bool CanUndo();
        bool CanRedo();
        Style GetMarkStyle();
        ImGearPage GetCurrentPage();
        bool IsDirty();
        bool IsLoaded();
        int GetPageIndex();
        double GetZoomFactor();

        ImGearARTMarkType MarkType { get; set; }
        string Label { get; }

		ImGearARTText GetTextMark();
		ImGearARTRectangle GetRectangleMark();
        ImGearARTEllipse GetEllipseMark();
		ImGearARTLine GetLineMark();
		ImGearARTPolygon GetPolygonMark();
		ImGearARTPolyline GetPolylineMark();
        ImGearARTPolyRuler GetPolyRulerMark();
		ImGearARTPoint GetPointMark();
		ImGearARTCurve GetCurveMark();
		/// <summary>
		/// Chain marks are returned as polylines, matching MarkRenderer, which previews chains with
		/// its polyline routine.
		/// </summary>
		ImGearARTPolyline GetChainMark();
		ImGearARTImage GetImageMark();
		ImGearARTRuler GetRulerMark();
		ImGearARTProtractor GetProtractorMark();
		ImGearARTPage GetPageMark();

        void SetReadOnly(bool readOnly);
		/// <summary>
		/// The event args go by ref, so the implementation may swap in a different args object that
		/// the caller then sees.
		/// </summary>
		void RaiseMarkCreating(ref ImGearMarkCreatingEventArgs e);

        /// <summary>
        /// Command properties are get-only; a host binds to them rather than assigning its own.
        /// </summary>
        ICommand UndoCommand { get; }
        ICommand RedoCommand { get; }
        ICommand CutCommand { get; }
        ICommand CopyCommand { get; }
        ICommand PasteCommand { get; }
        ICommand DeleteCommand { get; }
        ICommand SelectAllCommand { get; }
        ICommand ClearMarksCommand { get; }
        ICommand ActualSizeCommand { get; }
        ICommand FitWidthCommand { get; }
        ICommand FitPageCommand { get; }
        ICommand ZoomInCommand { get; }
        ICommand ZoomOutCommand { get; }
        ICommand RotateLeftCommand { get; }
        ICommand RotateRightCommand { get; }
        ICommand FlipHorizontalCommand { get; }
        ICommand FlipVerticalCommand { get; }
        ICommand PropertiesCommand { get; }

        /// <summary>
        /// Gets next page command.
        /// </summary>
        ICommand NextPageCommand { get; }

        /// <summary>
        /// Gets previous page command.
        /// </summary>
        ICommand PreviousPageCommand { get; }

        /// <summary>
        /// Gets first page command.
        /// </summary>
        ICommand FirstPageCommand { get; }

        /// <summary>
        /// Gets last page command.
        /// </summary>
        ICommand LastPageCommand { get; }

        ICommand PrintCommand { get; }
      }
}
