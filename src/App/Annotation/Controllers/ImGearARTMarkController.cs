using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;
using Rectangle = ImageGear.Core.ImGearRectangle;

namespace App.Annotation.Controllers
{
	internal class ImageRectangleController : ImageGear.Windows.Controls.ImGearAnnotatorRectangleController
	{
		public ImageRectangleController()
		{            
		}

		/// <summary>
		/// Updates the bounds of a mark while it's being resized.
		/// </summary>
		/// <param name="dMark">The mark to update bounds for.</param>
		/// <param name="dBounds">New bounds for the mark.</param>
		public override void UpdateBounds(ImageGear.ART.ImGearARTMark dMark, ImageGear.Core.IImGearRectangle dBounds)
		{
			ImageGear.ART.ImGearARTImage oImageMark = dMark as ImageGear.ART.ImGearARTImage;
			oImageMark.X = dBounds.Left;
			oImageMark.Y = dBounds.Top;
			oImageMark.Width = dBounds.Width;
			oImageMark.Height = dBounds.Height;
			// Resize drags can produce negative width or height. They are flipped before the mark
			// is left in that state.
			NormalizeBounds(oImageMark);
		}

		/// <summary>
		/// Normalizes bounds if they inverted.
		/// </summary>
		/// <param name="dMark">The mark that bounds will be normalized for.</param>
		private void NormalizeBounds(ImageGear.ART.ImGearARTMark dMark)
		{
			// Get the boundaries of the mark.
			Rectangle boundaries = dMark.Bounds;

			// Normalize the X values.
			if (boundaries.Width < 0)
			{
				// Swapping the edges turns width -20 into +20 without moving the covered area.
				int swapValue = boundaries.Right;
				boundaries.Right = boundaries.Left;
				boundaries.Left = swapValue;
			}

			// Normalize the Y values.
			if (boundaries.Height < 0)
			{
				int swapValue = boundaries.Top;
				boundaries.Top = boundaries.Bottom;
				boundaries.Bottom = swapValue;
			}

			// Set bounds again...
			ImageGear.ART.ImGearARTImage oImageMark = dMark as ImageGear.ART.ImGearARTImage;
			oImageMark.X = boundaries.Left;
			oImageMark.Y = boundaries.Top;
			oImageMark.Width = boundaries.Width;
			oImageMark.Height = boundaries.Height;
		}

		/// <summary>
		/// Returns an implementation of a dialog window that allows to edit mark properties.
		/// </summary>
		/// <returns>An implementation of a dialog window that allows to edit mark properties.</returns>
		public override ImageGear.Windows.Controls.IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new ImageGear.Windows.Controls.MarkEditorWindow();
		}

		/// <summary>
		/// Creates a draft of the mark using current user input.
		/// </summary>
		/// <param name="dMark">Mark that should be updated.</param>
		/// <param name="points">Raw user input.</param>
		/// <param name="presentationState">Presentation state for mark.</param>
		/// <param name="data">Additional information.</param>
		/// <returns>Updated mark.</returns>
		public override ImageGear.ART.ImGearARTMark DrawInProgressMark(ImageGear.ART.ImGearARTMark dMark, IEnumerable<ImGearPoint> points, ImageGear.ART.ImGearARTPresentationState presentationState, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			// Only the first two points are read, so fewer than two points throws. The rectangle
			// is inclusive of both corners: points (10,5) and (4,9) give X 4, Y 5, Width 7, Height
			// 5.
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			((ImageGear.ART.ImGearARTImage)dMark).X = Math.Min(oPoints[0].X, oPoints[1].X);
			((ImageGear.ART.ImGearARTImage)dMark).Y = Math.Min(oPoints[0].Y, oPoints[1].Y);
			((ImageGear.ART.ImGearARTImage)dMark).Width = Math.Abs(oPoints[1].X - oPoints[0].X) + 1;
			((ImageGear.ART.ImGearARTImage)dMark).Height = Math.Abs(oPoints[1].Y - oPoints[0].Y) + 1;
			return dMark;
		}
	}

	/// <summary>
	/// Handles resizing of a poly mark (polygon, polyruler, etc.).
	/// </summary>
	internal class PolylineController : ImageGear.Windows.Controls.ImGearAnnotatorPolyController
	{
		public PolylineController()
		{            
		}

		/// <summary>
		/// Resizes poly mark using the provided point.
		/// </summary>
		/// <param name="dMark">Mark to resize.</param>
		/// <param name="point">New position of the resized point.</param>
		/// <param name="data">Data that allows correctly resize the mark.</param>
		public override void Resize(ImageGear.ART.ImGearARTMark dMark, ImGearPoint point, ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData data)
		{
			ImageGear.ART.ImGearARTPolyline oMark = dMark as ImageGear.ART.ImGearARTPolyline;
			// The mark is cast without a check, so a mark that is not a polyline throws here.
			// PointId must be a valid vertex index.
			oMark.SetPoint(data.PointId, point);
		}

		/// <summary>
		/// Returns an implementation of a dialog window that allows to edit mark properties.
		/// </summary>
		/// <returns>An implementation of a dialog window that allows to edit mark properties.</returns>
		public override ImageGear.Windows.Controls.IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new ImageGear.Windows.Controls.MarkEditorWindow();
		}

		/// <summary>
		/// Determines if the mark could be created using provided user input.
		/// </summary>
		/// <param name="points">User input of valid points.</param>
		/// <param name="data">Additional information.</param>
		/// <returns><see langword="true"/> if the mark could be created; otherwise, <see langword="false"/>.</returns>
		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			return true;
		}
	}

	/// <summary>
	/// Handles resizing of a line mark.
	/// </summary>
	internal class LineController : ImageGear.Windows.Controls.ImGearAnnotatorPolyController
	{
		public LineController()
		{
		}

		/// <summary>
		/// Moves the start or the end point of the line mark.
		/// </summary>
		/// <param name="dMark">Mark to resize.</param>
		/// <param name="point">New position of the resized point.</param>
		/// <param name="data">Data that identifies the resized point.</param>
		public override void Resize(ImageGear.ART.ImGearARTMark dMark, ImGearPoint point, ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData data)
		{
			ImageGear.ART.ImGearARTLine oMark = dMark as ImageGear.ART.ImGearARTLine;
			// Only ids 0 and 1 are handled. Any other id leaves the line unchanged.
			if (data.PointId == 0)
				oMark.StartPoint = point;
			if (data.PointId == 1)
				oMark.EndPoint = point;
		}

		/// <summary>
		/// Creates a draft of the line from its first to its last input point.
		/// </summary>
		public override ImageGear.ART.ImGearARTMark DrawInProgressMark(ImageGear.ART.ImGearARTMark dMark, IEnumerable<ImGearPoint> points, ImageGear.ART.ImGearARTPresentationState presentationState, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			ImageGear.ART.ImGearARTLine oMark = dMark as ImageGear.ART.ImGearARTLine;
			oMark.StartPoint = oPoints[0];
			oMark.EndPoint = oPoints[oPoints.Length - 1];
			return oMark;
		}

		/// <summary>
		/// Returns an implementation of a dialog window that allows to edit mark properties.
		/// </summary>
		/// <returns>An implementation of a dialog window that allows to edit mark properties.</returns>
		public override ImageGear.Windows.Controls.IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new ImageGear.Windows.Controls.MarkEditorWindow();
		}

		/// <summary>
		/// Determines if the mark could be created using provided user input.
		/// </summary>
		/// <param name="points">User input of valid points.</param>
		/// <param name="data">Additional information.</param>
		/// <returns><see langword="true"/> if the mark could be created; otherwise, <see langword="false"/>.</returns>
		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			return true;
		}
	}

	internal sealed partial class ReentrantRefreshHandler : InputHandlerBase
	{
		private AnnotationCore.AnnotationToolBase _tool;
		private AnnotationCore.TextAnnotationEditor _textEditor;
		private int _pointId;
		private ImageGear.Windows.Controls.ImGearResizeType _resizeType;
		private static bool _isRefreshing;
		public override void Reset()
		{
			ClearState();
			base.Reset();
		}

		internal override void HandleRefresh(object sender, EventArgs e)
		{
			// The flag is static, so it is shared by all handler instances. A refresh raised while
			// another refresh is running is dropped, not queued.
			if (!_isRefreshing)
			{
				_isRefreshing = true;
				RefreshView(true);
				_isRefreshing = false;
			}
		}
	}

	internal sealed class MouseInputHandler : InputHandlerBase
	{
		public MouseInputHandler(AnnotationViews.MarkControllerRegistrar context) : base(context)
		{
		}

		public override void OnPress(double x, double y)
		{
		}

		public override void OnRelease(double x, double y)
		{
		}

		public override void OnDrag(double x, double y)
		{
		}

		public override void OnMove(double x, double y)
		{
			// Plain moves only record the position. The other handlers leave the mouse tracker
			// unchanged.
			_mouseTracker.SetLastPoint(x, y);
		}

		internal override void HandleRefresh(object sender, EventArgs e)
		{
		}
	}

	/// <summary>
	/// Handles resizing of text marks and their callouts.
	/// </summary>
	internal class TextRectangleController : ImageGear.Windows.Controls.ImGearAnnotatorRectangleController
	{
		public TextRectangleController()
		{
			
		}
		#region Overrides

		/// <summary>
		/// Updates the bounds of a mark while it's being resized.
		/// </summary>
		/// <param name="dMark">The mark to update bounds for.</param>
		/// <param name="dBounds">New bounds for the mark.</param>
		public override void UpdateBounds(ImageGear.ART.ImGearARTMark dMark, ImageGear.Core.IImGearRectangle dBounds)
		{
			ImageGear.ART.ImGearARTText oTextMark = dMark as ImageGear.ART.ImGearARTText;
			oTextMark.X = dBounds.Left;
			oTextMark.Y = dBounds.Top;
			oTextMark.Width = dBounds.Width;
			oTextMark.Height = dBounds.Height;
			NormalizeBounds(oTextMark);
		}

		/// <summary>
		/// Normalizes bounds if they inverted.
		/// </summary>
		/// <param name="dMark">The mark that bounds will be normalized for.</param>
		private void NormalizeBounds(ImageGear.ART.ImGearARTMark dMark)
		{
			// Get the boundaries of the mark.
			Rectangle oBounds = dMark.Bounds;

			// Normalize the X values.
			if (oBounds.Width < 0)
			{
				int iSwapValue = oBounds.Right;
				oBounds.Right = oBounds.Left;
				oBounds.Left = iSwapValue;
			}

			// Normalize the Y values.
			if (oBounds.Height < 0)
			{
				int iSwapValue = oBounds.Top;
				oBounds.Top = oBounds.Bottom;
				oBounds.Bottom = iSwapValue;
			}

			// Set bounds again...
			ImageGear.ART.ImGearARTText oTextMark = dMark as ImageGear.ART.ImGearARTText;
			oTextMark.X = oBounds.Left;
			oTextMark.Y = oBounds.Top;
			oTextMark.Width = oBounds.Width;
			oTextMark.Height = oBounds.Height;
		}

		/// <summary>
		/// Resizes the <paramref name="dMark"/> to match
		/// the provided <paramref name="newPosition"/>.
		/// </summary>
		/// <param name="dMark">Mark to resize.</param>
		/// <param name="newPosition">New position for the mark.</param>
		/// <param name="data">Additional data that allows to resize mark.</param>
		public override void Resize(ImageGear.ART.ImGearARTMark dMark, ImGearPoint newPosition, ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData data)
		{
			ImageGear.ART.ImGearARTText oTextMark = dMark as ImageGear.ART.ImGearARTText;

			// If the mark has a callout, resize callout...
			if (data.PointId != -1)
			{
				if (oTextMark.Callout != null)
				{
					// Callout coordinates are stored relative to the mark's top-left corner, so a
					// drag to (120,80) on a mark at (100,50) stores (20,30).
					oTextMark.Callout.X = newPosition.X - oTextMark.X;
					oTextMark.Callout.Y = newPosition.Y - oTextMark.Y;
				}
			}
			else
			{
				// Calculate new mark bounds.
				ImageGear.Core.ImGearRectangle oBounds = dMark.Bounds;
				// ComputeResizedBounds can return inverted bounds. UpdateBounds normalizes them
				// afterwards.
				ImageGear.Core.ImGearRectangle oNewBounds = ImageGear.Windows.Controls.ImGearAnnotatorRectangleController.ComputeResizedBounds(newPosition, oBounds, data);

				// Update bounds on mark.
				this.UpdateBounds(dMark, oNewBounds);
			}
		}

		/// <summary>
		/// Returns an implementation of a dialog window that allows to edit mark properties.
		/// </summary>
		/// <returns>An implementation of a dialog window that allows to edit mark properties.</returns>
		public override ImageGear.Windows.Controls.IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new ImageGear.Windows.Controls.MarkEditorWindow();
		}

		/// <summary>
		/// Updates the cursor if the mark can be resized using provided mouse position.
		/// </summary>
		/// <param name="mark">Mark to test.</param>
		/// <param name="dPosition">Current position of the mouse.</param>
		/// <param name="dData">Additional information.</param>
		public override void ManageCursor(ImageGear.ART.ImGearARTMark mark, ImGearDoublePoint dPosition, ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData dData)
		{
			// The base call sets the cursor for the rectangle handles first. A hit on the callout
			// then overrides PointId with 0, so Resize moves the callout.
			base.ManageCursor(mark, dPosition, dData);

			// Handle resizing of the text mark using callout.
			ImageGear.ART.ImGearARTText oTextMark = mark as ImageGear.ART.ImGearARTText;
			// The mark is cast without a check, so a mark that is not a text mark throws here.
			if (oTextMark.Callout != null)
			{
				// Calculate callout position.
				ImageGear.Core.ImGearPoint oCalloutPosition =
					new ImageGear.Core.ImGearPoint(
						oTextMark.X + oTextMark.Callout.X, oTextMark.Y + oTextMark.Callout.Y);
				
				// Update cursor...
				if (ImageGear.Windows.Controls.ImGearAnnotatorMarkController.UpdateCursor(
					oCalloutPosition, dPosition, dData))
					dData.PointId = 0;					
			}
		}
		#endregion

		#region ImGearAnnotatorCreateMarkController Members

		/// <summary>
		/// Creates a draft of the mark using current user input.
		/// </summary>
		/// <param name="dMark">Mark that should be updated.</param>
		/// <param name="points">Raw user input.</param>
		/// <param name="presentationState">Presentation state for mark.</param>
		/// <param name="data">Additional information.</param>
		/// <returns>Updated mark.</returns>
		public override ImageGear.ART.ImGearARTMark DrawInProgressMark(ImageGear.ART.ImGearARTMark dMark, IEnumerable<ImGearPoint> points, ImageGear.ART.ImGearARTPresentationState presentationState, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			// Only the first two points are read, so fewer than two points throws. Both corners
			// are inclusive: points (3,3) and (3,3) still give a 1x1 box, never a zero-size one.
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			((ImageGear.ART.ImGearARTText)dMark).X = Math.Min(oPoints[0].X, oPoints[1].X);
			((ImageGear.ART.ImGearARTText)dMark).Y = Math.Min(oPoints[0].Y, oPoints[1].Y);
			((ImageGear.ART.ImGearARTText)dMark).Width = Math.Abs(oPoints[1].X - oPoints[0].X) + 1;
			((ImageGear.ART.ImGearARTText)dMark).Height = Math.Abs(oPoints[1].Y - oPoints[0].Y) + 1;
			return dMark;
		}
		#endregion
	}

	internal class PolyRulerController : ImageGear.Windows.Controls.ImGearAnnotatorPolyController
	{
		public PolyRulerController()
		{
			
		}
		#region ImGearAnnotatorMarkController Members

		/// <summary>
		/// Resizes poly mark using the provided point.
		/// </summary>
		/// <param name="dMark">Mark to resize.</param>
		/// <param name="point">New position of the resized point.</param>
		/// <param name="data">Data that allows correctly resize the mark.</param>
		public override void Resize(ImageGear.ART.ImGearARTMark dMark, ImGearPoint point, ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData data)
		{
			ImageGear.ART.ImGearARTPolyRuler oMark = dMark as ImageGear.ART.ImGearARTPolyRuler;
			oMark.SetPoint(data.PointId, point);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Returns an implementation of a dialog window that allows to edit mark properties.
		/// </summary>
		/// <returns>An implementation of a dialog window that allows to edit mark properties.</returns>
		public override ImageGear.Windows.Controls.IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new ImageGear.Windows.Controls.MarkEditorWindow();
		}

		/// <summary>
		/// Creates a draft of the mark using current user input.
		/// </summary>
		/// <param name="dMark">Mark that should be updated.</param>
		/// <param name="points">Raw user input.</param>
		/// <param name="presentationState">Presentation state for mark.</param>
		/// <param name="data">Additional information.</param>
		/// <returns>Updated mark.</returns>
		public override ImageGear.ART.ImGearARTMark DrawInProgressMark(ImageGear.ART.ImGearARTMark dMark, IEnumerable<ImGearPoint> points, ImageGear.ART.ImGearARTPresentationState presentationState, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			ImageGear.ART.ImGearARTPolyRuler oMark = dMark as ImageGear.ART.ImGearARTPolyRuler;
			// Another point is added only when the input has more points than the mark, so each
			// call grows the mark by at most one point.
			if (oMark.NumberOfPoints < oPoints.Length)
				oMark.AddPoint(new ImGearPoint(oPoints[oPoints.Length - 1].X, oPoints[oPoints.Length - 1].Y));
			else
			{
				// Otherwise update the last two points.
				oMark.SetPoint(oMark.NumberOfPoints - 2, new ImGearPoint(oPoints[oPoints.Length - 2].X, oPoints[oPoints.Length - 2].Y));
				// The last two mark points track the last two input points. This needs at least
				// two points on both sides, or the index goes negative.
				oMark.SetPoint(oMark.NumberOfPoints - 1, new ImGearPoint(oPoints[oPoints.Length - 1].X, oPoints[oPoints.Length - 1].Y));
			}

			return oMark;
		}

		/// <summary>
		/// Determines if the mark could be created using provided user input.
		/// </summary>
		/// <param name="points">User input of valid points.</param>
		/// <param name="data">Additional information.</param>
		/// <returns><see langword="true"/> if the mark could be created; otherwise, <see langword="false"/>.</returns>
		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			// A poly ruler is finished only by a double click with at least three points. A single
			// click or a shorter path keeps it in progress.
			if (data.IsDoubleClick && oPoints.Length >= 3)
				return true;

			return false;
		}

		#endregion
	}

	/// <summary>
	/// Provides base implementation of a class that handles mode-specific
	/// mouse events
	/// </summary>
	internal abstract partial class InputHandlerBase
	{
		/// <summary>
		/// Stores page view instance
		/// </summary>
		private AnnotationViews.MarkControllerRegistrar _context;
		protected AnnotationViews.PolylineBuilder _mouseTracker;

		protected InputHandlerBase(AnnotationViews.MarkControllerRegistrar context)
		{
			_context = context;
			_mouseTracker = new AnnotationViews.PolylineBuilder();
		}

		public abstract void OnPress(double x, double y);
		public abstract void OnRelease(double x, double y);
		public abstract void OnDrag(double x, double y);
		public abstract void OnMove(double x, double y);

		/// <summary>
		/// A double click ends a mark that waits for one; handlers that make no marks ignore it.
		/// </summary>
		public virtual void OnDoubleClick(double x, double y) { }
		
		internal abstract void HandleRefresh(object sender, EventArgs e);

		/// <summary>
		/// Gets reference to the page view instance
		/// </summary>
		protected AnnotationViews.MarkControllerRegistrar Context
		{
			get
			{
				return _context;
			}
		}

		protected bool IsDrawing
		{
			get
			{
				return _context.IsDrawing;
			}
		}

		public virtual void Reset() { }

	}

	/// <summary>
	/// Handles resizing of a poly mark (polygon, polyruler, etc.).
	/// </summary>
	internal class PolygonController : ImageGear.Windows.Controls.ImGearAnnotatorPolyController
	{
		public PolygonController()
		{
			
		}
		#region ImGearAnnotatorMarkController Members

		/// <summary>
		/// Resizes poly mark using the provided point.
		/// </summary>
		/// <param name="dMark">Mark to resize.</param>
		/// <param name="point">New position of the resized point.</param>
		/// <param name="data">Data that allows correctly resize the mark.</param>
		public override void Resize(ImageGear.ART.ImGearARTMark dMark, ImGearPoint point, ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData data)
		{
			ImageGear.ART.ImGearARTPolygon oMark = dMark as ImageGear.ART.ImGearARTPolygon;
			oMark.SetPoint(data.PointId, point);
		}
		#endregion
		#region Overrides

		/// <summary>
		/// Returns an implementation of a dialog window that allows to edit mark properties.
		/// </summary>
		/// <returns>An implementation of a dialog window that allows to edit mark properties.</returns>
		public override ImageGear.Windows.Controls.IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new ImageGear.Windows.Controls.MarkEditorWindow();
		}

		/// <summary>
		/// Creates a draft of the mark using current user input.
		/// </summary>
		/// <param name="dMark">Mark that should be updated.</param>
		/// <param name="points">Raw user input.</param>
		/// <param name="presentationState">Presentation state for mark.</param>
		/// <param name="data">Additional information.</param>
		/// <returns>Updated mark.</returns>
		public override ImageGear.ART.ImGearARTMark DrawInProgressMark(ImageGear.ART.ImGearARTMark dMark, IEnumerable<ImGearPoint> points, ImageGear.ART.ImGearARTPresentationState presentationState, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			ImageGear.ART.ImGearARTPolygon oMark = dMark as ImageGear.ART.ImGearARTPolygon;
			// Another point is added only when the input has more points than the mark, so each
			// call grows the mark by at most one point.
			if (oMark.NumberOfPoints < oPoints.Length)
				oMark.AddPoint(new ImGearPoint(oPoints[oPoints.Length - 1].X, oPoints[oPoints.Length - 1].Y));
			else
			{
				// Otherwise update the last two points.
				oMark.SetPoint(oMark.NumberOfPoints - 2, new ImGearPoint(oPoints[oPoints.Length - 2].X, oPoints[oPoints.Length - 2].Y));
				// The last two mark points track the last two input points. This needs at least
				// two points on both sides, or the index goes negative.
				oMark.SetPoint(oMark.NumberOfPoints - 1, new ImGearPoint(oPoints[oPoints.Length - 1].X, oPoints[oPoints.Length - 1].Y));
			}

			return oMark;
		}

		/// <summary>
		/// Determines if the mark could be created using provided user input.
		/// </summary>
		/// <param name="points">User input of valid points.</param>
		/// <param name="data">Additional information.</param>
		/// <returns><see langword="true"/> if the mark could be created; otherwise, <see langword="false"/>.</returns>
		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData data)
		{
			ImGearPoint[] oPoints = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.ToPointArray(points);
			// A polygon is finished only by a double click with at least three points, so the
			// shape has a real area before it is created.
			if (data.IsDoubleClick && oPoints.Length >= 3)
				return true;

			return false;
		}

		#endregion
	}
}
