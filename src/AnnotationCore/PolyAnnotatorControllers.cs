/*
 * Controllers for the polyline, ruler and protractor marks turn the points gathered while drawing
 * into a draft mark, decide when the draft may become a mark, and move single points of an
 * existing mark by point id. ResizeController stores a mark's starting bounds and an anchor point
 * in the controller data it shares with the mark's controller. On each drag step it converts the
 * latest view point to page coordinates and passes it to that controller. MeasurementScale turns a
 * page resolution and a measurement unit into integer scale and length pairs, and
 * DoublePointComparer orders double points by X, then Y.
 */
namespace AnnotationCore 
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ImageGear.ART;
	using ImageGear.Core;
	using ImageGear.Display;
	using ImageGear.Windows.Controls;

	// ImGearAnnotatorMarkController for the polyline mark.
	internal class PolylineController : ImGearAnnotatorPolyController
	{
		public PolylineController()
		{
		}

		/// <summary>
		/// Moves only the vertex whose index is resizeData.PointId to the new point; every other
		/// vertex stays where it is.
		/// </summary>
		public override void Resize(ImGearARTMark mark, ImGearPoint point, ImGearAnnotatorMarkControllerData resizeData)
		{
			ImGearARTPolyline polyline = mark as ImGearARTPolyline;
			polyline.SetPoint(resizeData.PointId, point);
		}

		// Grows the draft by one point a call and otherwise tracks the last two input points, as
		// the polygon does.
		public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
		{
			ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);
			ImGearARTPolyline polyline = mark as ImGearARTPolyline;
			// Example: a mark with 2 points and 3 input points gets pts[2] appended; a mark with 3
			// points and 3 input points instead has vertices 1 and 2 overwritten with pts[1] and
			// pts[2].
			if (polyline.NumberOfPoints < pts.Length)
				polyline.AddPoint(pts[pts.Length - 1]);
			else
			{
				polyline.SetPoint(polyline.NumberOfPoints - 2, pts[pts.Length - 2]);
				polyline.SetPoint(polyline.NumberOfPoints - 1, pts[pts.Length - 1]);
			}
			return polyline;
		}
		
		public override IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new MarkEditorWindow();
		}

		// Checks whether the mark can be created from the specified points.
		// The polyline mark needs at least 3 points and its end point is specified by a double click.
		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData createMarkData)
		{
			ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);

			if (pts.Length < 3)
				return false;
			
			if (createMarkData.IsDoubleClick == false)
				return false;

			return true;
		}
	}

	// ImGearAnnotatorMarkController for the ruler mark.
	internal class RulerController : ImGearAnnotatorPolyController
	{
		public RulerController()
		{
		}

		/// <summary>
		/// Point id 0 moves the start and 1 moves the end; any other id leaves the ruler unchanged.
		/// </summary>
		public override void Resize(ImGearARTMark mark, ImGearPoint point, ImGearAnnotatorMarkControllerData resizeData)
		{
			ImGearARTRuler ruler = mark as ImGearARTRuler;
			if (resizeData.PointId == 0)
				ruler.StartPoint = point;
			else if (resizeData.PointId == 1)
				ruler.EndPoint = point;
		}

		// The draft spans the first and the last input point.
		public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
		{
			ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);
			ImGearARTRuler ruler = mark as ImGearARTRuler;
			ruler.StartPoint = pts[0];
			ruler.EndPoint = pts[pts.Length - 1];
			return ruler;
		}

		public override IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new MarkEditorWindow();
		}

		/// <summary>
		/// Any set of points is accepted, so the ruler can be created whenever the framework asks.
		/// </summary>
		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData createMarkData)
		{
			return true;
		}
	}

	// ImGearAnnotatorMarkController for the protractor mark.
	internal class ProtractorController : ImGearAnnotatorPolyController
	{
		public ProtractorController()
		{
		}

		/// <summary>
		/// Point ids 0, 1 and 2 move the start, head and end in that order; other ids are ignored.
		/// </summary>
		public override void Resize(ImGearARTMark mark, ImGearPoint point, ImGearAnnotatorMarkControllerData resizeData)
		{
			ImGearARTProtractor protractor = mark as ImGearARTProtractor;
			if (resizeData.PointId == 0)
				protractor.StartPoint = point;
			else if (resizeData.PointId == 1)
				protractor.HeadPoint = point;
			else if (resizeData.PointId == 2)
				protractor.EndPoint = point;
		}

		// The first input point is the start, the second the head and the last the end; a single
		// point is all three.
		public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
		{
			ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);
			ImGearARTProtractor protractor = mark as ImGearARTProtractor;
			protractor.StartPoint = pts[0];
			// With two input points Math.Min picks index 1, so the head and the end are the same
			// point until a third point arrives.
			protractor.HeadPoint = pts[Math.Min(1, pts.Length - 1)];
			protractor.EndPoint = pts[pts.Length - 1];
			return protractor;
		}

		public override IImGearMarkEditorWindow GetPropertiesWindow()
		{
			return new MarkEditorWindow();
		}

		public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData createMarkData)
		{
			ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);

			// The start, head and end points are required before the mark is created.
			if (pts.Length < 3)
				return false;
			
			return true;
		}
	}
	
	// IComparer for ImGearDoublePoint
	internal class DoublePointComparer : IComparer
	{
		public DoublePointComparer()
		{
		}

		/// <summary>
		/// Orders by X and breaks ties on Y, so (1,5) sorts before (2,0) and (2,0) before (2,3);
		/// both arguments must be ImGearDoublePoint or the casts throw.
		/// </summary>
		int IComparer.Compare(object a, object b)
		{
			ImGearDoublePoint pA = (ImGearDoublePoint)a;
			ImGearDoublePoint pB = (ImGearDoublePoint)b;

			if (pA.X < pB.X)
				return -1;
			if (pA.X > pB.X)
				return 1;

			if (pA.Y < pB.Y)
				return -1;
			if (pA.Y > pB.Y)
				return 1;

			return 0;
		}
	}

    /// <summary>
    /// Drag tool that resizes one existing mark through that mark's controller; the constructor
    /// fills the shared controller data that every later Resize call reads.
    /// </summary>
    internal class ResizeController : AnnotationToolBase
   {
        public ResizeController(AnnotationViews.MarkControllerRegistrar registrar, ImGearARTPage page, ImGearARTMark mark, ImGearAnnotatorMarkController controller, ImGearAnnotatorMarkControllerData data) : base(registrar, page)
        {
            this.targetMark = mark;
            this.controller = controller;

            controllerData = data;
            controllerData.InitialMarkRectangle = mark.Bounds;

            // A point resize moves a single vertex, so no anchor is needed and the constructor
            // stops here with an empty opposite point.
            if (controllerData.ResizeType == ImGearResizeType.Point)
            {
                controllerData.InitialOppositePoint = new ImGearPoint();
                return;
            }
            else
            {
                // Other resize types start from the bottom-right corner. Example: bounds at left
                // 10, top 20, width 100, height 50 give (110, 70).
                controllerData.InitialOppositePoint = new ImGearPoint(controllerData.InitialMarkRectangle.Left + controllerData.InitialMarkRectangle.Width, controllerData.InitialMarkRectangle.Top + controllerData.InitialMarkRectangle.Height);
            }
            
            // now calculate the opposite point for the given resize type
            ImGearPoint pt=controllerData.InitialOppositePoint;
            // Each case moves the anchor back by the width, the height or both; on the example
            // bounds SouthEast gives (10, 20), the top-left corner, while West and NorthWest keep
            // (110, 70).
            switch (controllerData.ResizeType)
            {
                case ImGearResizeType.East:
                    pt.X -= controllerData.InitialMarkRectangle.Width;
                break;
                case ImGearResizeType.SouthEast:
                    pt.X -= controllerData.InitialMarkRectangle.Width;
                    pt.Y -= controllerData.InitialMarkRectangle.Height;
                break;
                case ImGearResizeType.North:
                    pt.X -= controllerData.InitialMarkRectangle.Width;
                break;
                case ImGearResizeType.South:
                    pt.Y -= controllerData.InitialMarkRectangle.Height;
                break;
                case ImGearResizeType.NorthEast:
                    pt.X -= controllerData.InitialMarkRectangle.Width;
                break;
                case ImGearResizeType.SouthWest:
                    pt.Y -= controllerData.InitialMarkRectangle.Height;
                break;
                case ImGearResizeType.West:
                
                break;
                case ImGearResizeType.NorthWest:
                
                break;
            }
            controllerData.InitialOppositePoint = pt;
        }

        /// <summary>
        /// Stores the modifier state in the shared data, so the controller sees it on the next
        /// Resize call made from ApplyPoints.
        /// </summary>
        public void SetModifierKeys(bool isHoldingCtrl, bool isHoldingShift)
        {
            controllerData.IsHoldingCtrl = isHoldingCtrl;
            controllerData.IsHoldingShift = isHoldingShift;
        }

        public override void UpdatePoints(ImGearPoint[] points, bool isFinal)
        {
        }

        /// <summary>
        /// Resizes the mark to the last point of the drag, in page coordinates.
        /// </summary>
        public override void ApplyPoints(ImGearPoint[] points, bool isFinal)
        {
            // Only the last drag point is used; it is converted from view to page coordinates
            // before the controller sees it, and the view is repainted afterwards so the new size
            // shows.
            ImGearPoint point = (ImGearPoint)Converter.TransformPoint(points[points.Length - 1]);
            controller.Resize(targetMark, point, controllerData);
            _registrar.View.Invalidate();
        }

        private ImGearARTMark targetMark;
        private ImGearAnnotatorMarkController controller;
        private ImGearAnnotatorMarkControllerData controllerData;
    }

	/// <summary>
	/// Set both the unit and the resolution before calling UpdateScale; the scale and length
	/// getters return whatever the last UpdateScale computed.
	/// </summary>
	internal class MeasurementScale
	{
		public ImGearARTMeasurementUnit MeasurementUnit
		{
			set
			{
				unit = value;
			}
		}

		public IImGearResolution Resolution
		{
			set
			{
				resolution.Units = value.Units;
				resolution.XNumerator = value.XNumerator;
				resolution.XDenominator = value.XDenominator;
				resolution.YNumerator = value.YNumerator;
				resolution.YDenominator = value.YDenominator;
				
				// A resolution with both numerators zero falls back to 300 per inch on both axes.
				if(resolution.XNumerator == 0 && resolution.YNumerator == 0)
				{
					resolution.XNumerator = 300;
					resolution.YNumerator = 300;
					resolution.YDenominator = resolution.XDenominator = 1;
					resolution.Units = ImGearResolutionUnits.INCHES;
				}
				
				// A resolution without absolute units keeps only its aspect: Y becomes 300 per
				// inch and X is scaled by the X/Y ratio. Example: X 2/1 and Y 1/1 give an
				// XNumerator of 600000000 over 1000000, that is 600 per inch against 300.
				if(resolution.Units == ImGearResolutionUnits.NO_ABS)
				{
					resolution.XNumerator = (int)(300000000 * ((double)resolution.XNumerator/resolution.XDenominator) / ((double)resolution.YNumerator/resolution.YDenominator));
					resolution.XDenominator = 1000000;
							
					resolution.YNumerator = 300000000;
					resolution.YDenominator = 1000000;
							
					resolution.Units = ImGearResolutionUnits.INCHES;
				}
				
				// UpdateScale rounds this per-meter value; 300 per inch becomes about 11811 per
				// meter.
				resolution.ConvertUnits(ImGearResolutionUnits.METERS);                        
			}
		}

		public int XScale
		{
			get
			{
				return xScale;
			}
		}
  
		public int YScale
		{
			get
			{
				return yScale;
			}
		}

		public int XLength
		{
			get
			{
				return xLength;
			}
		}

		public int YLength
		{
			get
			{
				return yLength;
			}
		}

		public void UpdateScale()
		{
			// For any unit but pixels, the scale is the unit's aspect numerator and the length is
			// its aspect denominator times the resolution rounded to whole dots per meter.
			// Example: denominator 1 at 300 per inch gives a length of 11811.
			if (unit != ImGearARTMeasurementUnit.Pixel)
			{
				xScale = yScale = (int)unit.AspectNumerator;
				xLength = (int)unit.AspectDenominator * (int)Math.Round(resolution.XNumerator / (double)resolution.XDenominator);                        
				yLength = (int)unit.AspectDenominator * (int)Math.Round(resolution.YNumerator / (double)resolution.YDenominator);
			}
			else
			{
				// The pixel unit maps one to one on both axes.
				yLength = xLength = xScale = yScale = 1;                        
			}
		}

		public MeasurementScale()
		{
		}
		
		private ImGearARTMeasurementUnit unit;
		private ImGearResolution resolution;
		private int xScale;
		private int yScale;
		private int xLength;
		private int yLength;
	}
}
