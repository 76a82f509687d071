using System;
using System.Collections.Generic;
using ImageGear.Core;
using ImageGear.ART;
using ImageGear.Windows.Controls;

namespace AnnotationMenus
{
  /// <summary>
  /// Annotator controller for curve marks: a handle drag moves the curve's vertex PointId.
  /// </summary>
  class CurveMarkController : ImGearAnnotatorPolyController
  {
    public CurveMarkController()
    {
    }

    public override void Resize(ImGearARTMark mark, ImGearPoint point, ImGearAnnotatorMarkControllerData resizeData)
    {
      ImGearARTCurve curve = mark as ImGearARTCurve;
      curve.SetPoint(resizeData.PointId, point);
    }

    /// <summary>
    /// Grows the draft by one point a call and otherwise tracks the last two input points, as the
    /// polygon does.
    /// </summary>
    public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
    {
      ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);
      ImGearARTCurve curve = mark as ImGearARTCurve;
      if (curve.NumberOfPoints < pts.Length)
        curve.AddPoint(pts[pts.Length - 1]);
      else
      {
        curve.SetPoint(curve.NumberOfPoints - 2, pts[pts.Length - 2]);
        curve.SetPoint(curve.NumberOfPoints - 1, pts[pts.Length - 1]);
      }
      return curve;
    }

    public override IImGearMarkEditorWindow GetPropertiesWindow()
    {
      return new MarkEditorWindow();
    }
  }
}
