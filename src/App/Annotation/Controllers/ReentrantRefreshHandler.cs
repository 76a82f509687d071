using System;
using System.Windows.Input;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Windows.Controls;
using AnnotationCore;
using App.Annotation.Tools;

namespace App.Annotation.Controllers
{
	/// <summary>
	/// The annotate mode: a press picks the tool that the drag feeds and the release applies.
	/// </summary>
	internal sealed partial class ReentrantRefreshHandler
	{
		/// <summary>
		/// How far, in view pixels, a press may lie from a handle and still take it.
		/// </summary>
		private const double HandlePrecision = 4;

		private bool _createMarks;

		/// <summary>
		/// Whether the mouse moved since the press; the first move of a drag is always a vertex,
		/// so the press point is kept.
		/// </summary>
		private bool _moved;

		public ReentrantRefreshHandler(AnnotationViews.MarkControllerRegistrar context, bool createMarks) : base(context)
		{
			_createMarks = createMarks;
			_pointId = -1;
		}

		/// <summary>
		/// A handle of a selected mark resizes it; otherwise, when marks are made, the view's mark
		/// type is drawn, a mark still in progress taking the press as its next vertex; otherwise a
		/// press inside the selection moves it and any other press drags a selection rectangle.
		/// </summary>
		public override void OnPress(double x, double y)
		{
			ImGearARTPage page = Context.View.GetPageMark();
			ImGearARTMark mark;
			ImGearAnnotatorMarkController controller;
			ImGearAnnotatorMarkControllerData data = HitHandle(x, y, out mark, out controller);
			if (data == null && _tool is MarkCreationTool)
			{
				_mouseTracker.AddPoint(x, y, false);
			}
			else
			{
				ClearState();
				if (data != null)
				{
					_pointId = data.PointId;
					_resizeType = data.ResizeType;
					_tool = new ResizeController(Context, page, mark, controller, data);
				}
				else if (_createMarks && MarkCreationTool.NewMark(Context.View, Context.View.MarkType) != null)
				{
					MarkCreationTool creationTool = new MarkCreationTool(Context, page, Context.View.MarkType);
					creationTool.MarkCreated += OnMarkCreated;
					_tool = creationTool;
				}
				else
				{
					SelectionBoundsProvider selection = new SelectionBoundsProvider(Context, page);
					_tool = selection.Contains(new ImGearPoint((int)x, (int)y)) ? (AnnotationToolBase)selection : new AnnotationViews.AnnotationPresenter(Context, page);
				}
				_mouseTracker.SetFirstPoint(x, y);
			}

			_moved = false;
			Context.IsDrawing = true;
			_tool.UpdatePoints(_mouseTracker.Points, false);
		}

		public override void OnDrag(double x, double y)
		{
			if (_tool == null)
				return;

			// The first move follows the press point as a vertex; later a throttled sample still
			// moves the last point, so the drag always ends where the mouse is.
			_mouseTracker.AddPoint(x, y, _moved);
			if (_moved && _mouseTracker.IsThrottled)
				_mouseTracker.SetLastPoint(x, y);
			_moved = true;
			_tool.UpdatePoints(_mouseTracker.Points, false);
		}

		/// <summary>
		/// Applies the drag; only a mark creation with a draft outlives its release, until its
		/// mark is made or cancelled. One that drafted nothing leaves nothing behind.
		/// </summary>
		public override void OnRelease(double x, double y)
		{
			AnnotationToolBase tool = _tool;
			if (tool == null)
				return;

			if (tool is ResizeController)
				((ResizeController)tool).SetModifierKeys((Keyboard.Modifiers & ModifierKeys.Control) != 0, (Keyboard.Modifiers & ModifierKeys.Shift) != 0);
			if (!(tool is MarkCreationTool))
				_tool = null;
			tool.ApplyPoints(_mouseTracker.Points, false);
			EndCreationWithoutDraft();
			Context.IsDrawing = _tool != null;
		}

		public override void OnDoubleClick(double x, double y)
		{
			if (_tool is MarkCreationTool)
			{
				_tool.ApplyPoints(_mouseTracker.Points, true);
				EndCreationWithoutDraft();
			}
		}

		/// <summary>
		/// Shows the cursor of the handle under the mouse.
		/// </summary>
		public override void OnMove(double x, double y)
		{
			ImGearARTMark mark;
			ImGearAnnotatorMarkController controller;
			ImGearAnnotatorMarkControllerData data = HitHandle(x, y, out mark, out controller);
			Context.View.Cursor = data == null ? null : data.Cursor;
		}

		private void OnMarkCreated(object sender, MarkEventArgs e)
		{
			_tool = null;
			_mouseTracker.ResetPoints();
			Context.IsDrawing = false;
			if (e.Mark is ImGearARTText)
			{
				_textEditor = new TextAnnotationEditor(Context, (ImGearARTText)e.Mark);
				_textEditor.Open();
			}
		}

		/// <summary>
		/// The topmost selected mark with a handle under the point, with the controller data its
		/// controller filled in; null when no handle is there.
		/// </summary>
		private ImGearAnnotatorMarkControllerData HitHandle(double x, double y, out ImGearARTMark hitMark, out ImGearAnnotatorMarkController hitController)
		{
			AnnotationViews.IAnnotationView view = Context.View;
			ImGearARTPage page = view.GetPageMark();
			ImGearAnnotatorMarkControllerData hit = null;
			hitMark = null;
			hitController = null;
			foreach (ImGearARTMark mark in page)
			{
				ImGearAnnotatorMarkController controller = ImGearAnnotatorMarkController.GetCustomController(mark.GetType().Name);
				if (controller == null || !page.MarkIsSelected(mark))
					continue;

				ImGearAnnotatorMarkControllerData data = new ImGearAnnotatorMarkControllerData();
				data.View = view;
				data.Display = view.PageDisplay;
				data.ClickPrecision = HandlePrecision;
				controller.ManageCursor(mark, new ImGearDoublePoint(x, y), data);
				// Away from every handle the controllers leave the move cursor.
				if (data.Cursor == Cursors.SizeAll)
					continue;

				// A handle with an id is one point of the mark.
				if (data.PointId >= 0)
					data.ResizeType = ImGearResizeType.Point;
				hit = data;
				hitMark = mark;
				hitController = controller;
			}
			return hit;
		}

		/// <summary>
		/// Drops the tool with its preview and closes the text editor.
		/// </summary>
		private void ClearState()
		{
			if (_tool is MarkCreationTool)
				((MarkCreationTool)_tool).RemovePreview();
			_tool = null;
			_mouseTracker.ResetPoints();
			if (_textEditor != null)
			{
				_textEditor.CloseEditor();
				_textEditor = null;
			}
			Context.IsDrawing = false;
		}

		/// <summary>
		/// Ends a mark creation whose draft is gone: it drafted nothing or its mark was cancelled.
		/// </summary>
		private void EndCreationWithoutDraft()
		{
			if (_tool is MarkCreationTool && !((MarkCreationTool)_tool).HasDraft)
				ClearState();
		}

		/// <summary>
		/// Invalidates the view and, when asked, redraws the preview of the tool at work; a mark
		/// creation keeps its draft as it stands.
		/// </summary>
		private void RefreshView(bool redraw)
		{
			Context.View.Invalidate();
			if (redraw && _tool is MarkCreationTool)
				((MarkCreationTool)_tool).Redraw(_mouseTracker.Points);
			else if (redraw && _tool != null)
				_tool.UpdatePoints(_mouseTracker.Points, false);
		}
	}
}
