using System;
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

    public override IImGearMarkEditorWindow GetPropertiesWindow()
    {
      return new MarkEditorWindow();
    }
  }
}
