using System;
using System.Windows;
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;
using Rectangle = ImageGear.Core.ImGearRectangle;
using ImageGear.Display;

namespace App.Annotation.Tools
{
	internal class SelectionBoundsProvider : AnnotationCore.AnnotationToolBase
	{
		public SelectionBoundsProvider(AnnotationViews.MarkControllerRegistrar registrar, ImageGear.ART.ImGearARTPage page) : base(registrar, page)
		{			
		}
		public override void UpdatePoints(ImGearPoint[] points, bool isComplete)
		{
			
		}

		/// <summary>
		/// Moves the selected marks by the drag when it starts inside the selection: box marks
		/// through their controller's bounds, point marks handle by handle.
		/// </summary>
		public override void ApplyPoints(ImGearPoint[] points, bool isComplete)
		{
			if (!Contains(points[0]))
				return;

			ImGearPoint start = (ImGearPoint)Converter.TransformPoint(points[0]);
			ImGearPoint end = (ImGearPoint)Converter.TransformPoint(points[points.Length - 1]);
			int dx = end.X - start.X;
			int dy = end.Y - start.Y;
			foreach (ImGearARTMark oMark in _page)
			{
				if (!_page.MarkIsSelected(oMark))
					continue;

				ImageGear.Windows.Controls.ImGearAnnotatorMarkController oController = ImageGear.Windows.Controls.ImGearAnnotatorMarkController.GetCustomController(oMark.GetType().Name);
				if (oController is ImageGear.Windows.Controls.ImGearAnnotatorRectangleController)
				{
					Rectangle oBounds = oMark.Bounds;
					((ImageGear.Windows.Controls.ImGearAnnotatorRectangleController)oController).UpdateBounds(oMark, new Rectangle(oBounds.Left + dx, oBounds.Top + dy, oBounds.Right + dx, oBounds.Bottom + dy));
				}
				else if (oMark is ImGearARTSelection)
				{
					ImGearARTSelection oSelection = (ImGearARTSelection)oMark;
					for (int i = 0; i < oSelection.SelectionPoints.Count; i++)
					{
						ImGearPoint oPoint = oSelection.SelectionPoints[i];
						ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData oData = new ImageGear.Windows.Controls.ImGearAnnotatorMarkControllerData();
						oData.PointId = i;
						oController.Resize(oMark, new ImGearPoint(oPoint.X + dx, oPoint.Y + dy), oData);
					}
				}
			}
			_registrar.View.Invalidate();
		}

		/// <summary>
		/// Whether a view point lies inside the bounds of the selected marks.
		/// </summary>
		internal bool Contains(ImGearPoint point)
		{
			IImGearRectangle oBounds = GetSelectionBounds();
			if (oBounds == null)
				return false;
			IImGearPoint oPoint = Converter.TransformPoint(point);
			return oPoint.X >= oBounds.Left && oPoint.X <= oBounds.Right && oPoint.Y >= oBounds.Top && oPoint.Y <= oBounds.Bottom;
		}

		/// <summary>
		/// Gets selection boundaries for current mark.
		/// </summary>
		/// <returns>Selection boundaries for current mark.</returns>
		private IImGearRectangle GetSelectionBounds()
		{
			IImGearRectangle selectionBoundaries = null;
			// The first selected mark seeds a copy of its bounds. Each later mark grows it by
			// joining both corners. If nothing is selected, the result is null.
			foreach (ImGearARTMark oMark in _page)
			{
				if (_page.MarkIsSelected(oMark))
				{
					if (selectionBoundaries != null)
					{
						selectionBoundaries.Join(new ImGearPoint(oMark.Bounds.Left, oMark.Bounds.Top));
						selectionBoundaries.Join(new ImGearPoint(oMark.Bounds.Right, oMark.Bounds.Bottom));
					}
					else
					{
						selectionBoundaries = new ImGearRectangle(oMark.Bounds);
					}
				}
			}
			return selectionBoundaries;
		}
	}

	internal class MarkEventArgs : EventArgs
	{
		private ImageGear.ART.ImGearARTMark _mark;

		internal MarkEventArgs(ImageGear.ART.ImGearARTMark mark)
		{
			this.Mark = mark;
		}

		internal ImageGear.ART.ImGearARTMark Mark
		{
			get
			{
				return _mark;
			}
			set
			{
				_mark = value;
			}
		}
	}

	internal class ImageViewMenuController : MarkControllerBase
	{
		private ImageGear.ART.ImGearARTImage _image;
		public ImageViewMenuController(AnnotationViews.IAnnotationView view, ImageGear.ART.ImGearARTImage image) : base(view)
		{
			this._image = image;
		}
		protected override void ApplyMenuState(ref MenuItem item)
		{
			if (item.Command == m_PageView.FlipVerticalCommand)
			{
				// An orientation item is checked only if its parameter matches. This method never
				// clears IsChecked, so the caller must reset it first.
				if (item.CommandParameter is ImGearOrientationModes && _image.Orientation == (ImGearOrientationModes)item.CommandParameter)
					item.IsChecked = true;
			}
			else
			{
				if (item.Command == m_PageView.PropertiesCommand)
				{
					if (item.CommandParameter is ImGearFitModes && _image.FitMode == (ImGearFitModes)item.CommandParameter)
						item.IsChecked = true;
				}
				else
					base.ApplyMenuState(ref item);
			}
		}
		public override void SetOrientation(ImGearOrientationModes orientation)
		{
			_image.Orientation = orientation;
			// The view goes back to interactive mode after orientation or fit mode changes.
			m_PageView.SetInteractive(true);
		}
		public override void SetFitMode(ImGearFitModes fitMode)
		{
			_image.FitMode = fitMode;
			m_PageView.SetInteractive(true);
		}
		public override ImGearARTMark GetMark()
		{
			return _image;
		}			
	}

	/// <summary>
	/// Creates annotation marks of a single type.
	/// </summary>
	internal partial class MarkCreationTool : AnnotationCore.AnnotationToolBase
	{            
		/// <summary>
		/// Represents default resize pixel size.
		/// </summary>
		private const Int32 DefaultResizePixelSize = 127;
		/// <summary>
		/// Represents default pixel size.
		/// </summary>
		private const Int32 DefaultPixelSize = 1;
		/// <summary>
		/// Represents default font name.
		/// </summary>
		private const string DefaultFontName = "Arial";
		/// <summary>
		/// Represents default font size.
		/// </summary>
		private const float DefaultFontSize = 11.25f;
		/// <summary>
		/// Represents default font flags.
		/// </summary>
		private const ImGearARTFontStyles DefaultFontStyle = default(ImGearARTFontStyles);
		private AnnotationCore.MarkRenderer _renderer;
		#region Data
		/// <summary>
		/// Type for the annotator mark.
		/// </summary>
		private ImGearARTMarkType _markType;
		private AnnotationViews.MeasurementUnitMap _unitMap;
		/// <summary>
		/// A mark that is being created.
		/// </summary>
		private ImGearARTMark _mark;
		/// <summary>
		/// Additional information.
		/// </summary>
		private ImageGear.Windows.Controls.ImGearAnnotatorCreateMarkData _createData;
		private ImageGear.Windows.Controls.ImGearAnnotatorMarkController _controller;			
		#endregion
		#region events
		/// <summary>
		/// Occurs when a mark has been created.
		/// </summary>
		internal event MarkCreatedHandler MarkCreated;
		internal delegate void MarkCreatedHandler(object sender, MarkEventArgs e); 
		#endregion
		#region Properties
		/// <summary>
		/// Gets type of the mark that annotator represents.
		/// </summary>
		public ImGearARTMarkType MarkType
		{
			get
			{
				return _markType;
			}
		}

		/// <summary>
		/// Gets value indicating whether the mark is a closed shape.
		/// </summary>
		public bool IsClosedShape
		{
			get
			{
				return _markType == ImGearARTMarkType.ImtArtEllipse ||
					_markType == ImGearARTMarkType.ImtArtButton ||
					_markType == ImGearARTMarkType.ImtArtPolygon ||
					_markType == ImGearARTMarkType.ImtArtSquare;
			}
		}

		/// <summary>
		/// Gets value indicating whether this mark is callout mark.
		/// </summary>
		public bool IsCallout
		{
			get
			{
				return this._markType == ImageGear.ART.ImGearARTMarkType.ImtArtCallout;
			}
		}

		/// <summary>
		/// Gets value indicating whether this mark is image mark.
		/// </summary>
		public bool IsImage
		{
			get
			{
				return _markType == ImGearARTMarkType.ImtArtImage;
			}
		}

		/// <summary>
		/// Gets value indicating whether this mark is text mark.
		/// </summary>
		public bool IsText
		{
			get
			{
				return _markType == ImGearARTMarkType.ImtArtText;
			}
		}
		#endregion

		public bool CanCreate(ImGearPoint[] points, bool isDoubleClick)
		{
			// IsDoubleClick is reset to false after the check, so a stale double click cannot
			// complete a later CanCreate call.
			_createData.IsDoubleClick = isDoubleClick;
			bool res = _controller.CanCreateMark(points, _createData);
			_createData.IsDoubleClick = false;
			return res;
		}

		private bool AreAllPointsEqual(ImGearPoint[] points)
		{
			// Empty or single-point input counts as all points equal and returns true.
			for (Int32 i = 1; i < points.Length; i++)
			{
				if (points[i].X != points[i - 1].X || points[i].Y != points[i - 1].Y)
					return false;
			}
			return true;
		}
	}
}
