using System.Windows.Media;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Windows.Controls;
using AnnotationViews;

namespace App.Annotation.Tools
{
	internal partial class MarkCreationTool
	{
		/// <summary>
		/// The page points of the last draft; null while nothing is drafted.
		/// </summary>
		private ImGearPoint[] _pagePoints;

		/// <summary>
		/// Starts a mark of the given type from the view's factory, with the controller registered
		/// for the mark's type name and a preview in the view's stroke colour.
		/// </summary>
		public MarkCreationTool(MarkControllerRegistrar registrar, ImGearARTPage page, ImGearARTMarkType markType) : base(registrar, page)
		{
			_markType = markType;
			_mark = NewMark(registrar.View, markType);
			_controller = ImGearAnnotatorMarkController.GetCustomController(_mark.GetType().Name);
			_createData = new ImGearAnnotatorCreateMarkData(false);

			ImGearARTText text = _mark as ImGearARTText;
			if (text != null)
			{
				text.FontName = DefaultFontName;
				text.FontSize = DefaultFontSize;
				text.FontStyleART = DefaultFontStyle;
			}

			Color color = registrar.View.GetStrokeColor();
			color.A = registrar.View.GetAlpha();
			// Marker of 8 pixels; a polyline preview closes when its ends come within 5 pixels.
			_renderer = new AnnotationCore.MarkRenderer(markType, color, 8f, true, 5);
		}

		/// <summary>
		/// A new mark from the view's factory for the type, or null when the type has none.
		/// </summary>
		internal static ImGearARTMark NewMark(IAnnotationView view, ImGearARTMarkType markType)
		{
			switch (markType)
			{
				case ImGearARTMarkType.ImtArtText: return view.GetTextMark();
				case ImGearARTMarkType.ImtArtRectangle: return view.GetRectangleMark();
				case ImGearARTMarkType.ImtArtEllipse: return view.GetEllipseMark();
				case ImGearARTMarkType.ImtArtLine: return view.GetLineMark();
				case ImGearARTMarkType.ImtArtPolygon: return view.GetPolygonMark();
				case ImGearARTMarkType.ImtArtPolyline: return view.GetPolylineMark();
				case ImGearARTMarkType.ImtArtPolyRuler: return view.GetPolyRulerMark();
				case ImGearARTMarkType.ImtArtPoint: return view.GetPointMark();
				case ImGearARTMarkType.ImtArtCurve: return view.GetCurveMark();
				case ImGearARTMarkType.ImtArtChain: return view.GetChainMark();
				case ImGearARTMarkType.ImtArtImage: return view.GetImageMark();
				case ImGearARTMarkType.ImtArtRuler: return view.GetRulerMark();
				case ImGearARTMarkType.ImtArtProtractor: return view.GetProtractorMark();
				default: return null;
			}
		}

		public override void UpdatePoints(ImGearPoint[] points, bool commit)
		{
			ImGearPoint[] input = GetInputPoints(points);
			_pagePoints = input == null ? null : Draft(input);
			if (_pagePoints != null)
				_renderer.Attach(_registrar.View, input);
		}

		/// <summary>
		/// Creates the mark from the last draft once the controller accepts its points; poly
		/// marks wait for the commit of a double click. A cancelled mark drops the draft.
		/// </summary>
		public override void ApplyPoints(ImGearPoint[] points, bool commit)
		{
			if (_pagePoints == null || !CanCreate(_pagePoints, commit))
				return;

			ImGearMarkCreatingEventArgs e = new ImGearMarkCreatingEventArgs(_controller.CreateMark(_mark, _pagePoints, _createData));
			_registrar.View.RaiseMarkCreating(ref e);
			RemovePreview();
			if (e.Cancel)
			{
				_pagePoints = null;
				return;
			}

			_page.AddMark(e.Mark);
			if (MarkCreated != null)
				MarkCreated(this, new MarkEventArgs(e.Mark));
			_registrar.View.Invalidate();
		}

		/// <summary>
		/// Gets whether the input so far drafted a mark that waits for more.
		/// </summary>
		internal bool HasDraft
		{
			get { return _pagePoints != null; }
		}

		/// <summary>
		/// Redraws the preview of the last draft without drafting the points again.
		/// </summary>
		internal void Redraw(ImGearPoint[] points)
		{
			if (_pagePoints != null)
				_renderer.Attach(_registrar.View, GetInputPoints(points));
		}

		internal void RemovePreview()
		{
			_renderer.Detach(_registrar.View);
		}

		/// <summary>
		/// Rectangle-like marks, lines and rulers span the first point and the current one, so a
		/// press without a move gives nothing to draw yet.
		/// </summary>
		private ImGearPoint[] GetInputPoints(ImGearPoint[] points)
		{
			if (!(_controller is ImGearAnnotatorRectangleController) && !(_mark is ImGearARTLine) && !(_mark is ImGearARTRuler))
				return points;
			if (AreAllPointsEqual(points))
				return null;
			return new ImGearPoint[] { points[0], points[points.Length - 1] };
		}

		/// <summary>
		/// Lets the controller draw the mark through the page points; returns them, or null when
		/// the controller makes no such mark interactively.
		/// </summary>
		private ImGearPoint[] Draft(ImGearPoint[] points)
		{
			ImGearPoint[] pagePoints = new ImGearPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
				pagePoints[i] = (ImGearPoint)Converter.TransformPoint(points[i]);
			ImGearARTMark draft = _controller.DrawInProgressMark(_mark, pagePoints, null, _createData);
			if (draft == null)
				return null;
			_mark = draft;
			return pagePoints;
		}
	}
}
