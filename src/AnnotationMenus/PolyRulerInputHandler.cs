using System;
using System.Windows;
using System.Windows.Controls;
using ImageGear.Core;

namespace AnnotationMenus
{
  /// <summary>
  /// Input handler for poly-rulers; release, drag and refresh do nothing here.
  /// </summary>
  sealed class PolyRulerInputHandler : App.Annotation.Controllers.InputHandlerBase
  {
    public PolyRulerInputHandler(AnnotationViews.MarkControllerRegistrar registrar)
      : base(registrar)
    {
    }

    /// <summary>
    /// Adds the point as a vertex; one that follows the previous vertex within the tracker's
    /// throttle interval is dropped.
    /// </summary>
    public override void OnPress(double x, double y)
    {
      _mouseTracker.AddPoint(x, y, true);
    }

    public override void OnRelease(double x, double y)
    {
    }

    public override void OnDrag(double x, double y)
    {
    }

    /// <summary>
    /// Each move is handled as a press at the same point, and the position is tracked after that.
    /// </summary>
    public override void OnMove(double x, double y)
    {
      OnPress(x, y);
      _mouseTracker.SetLastPoint(x, y);
    }

    internal override void HandleRefresh(object sender, EventArgs e)
    {
    }
  }
}
