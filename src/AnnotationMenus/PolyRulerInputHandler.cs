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
      _mouseTracker.TrackPosition(x, y);
    }

    internal override void HandleRefresh(object sender, EventArgs e)
    {
    }
  }
}
