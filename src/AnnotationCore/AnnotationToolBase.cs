/*
 * Base for annotation tools that keep an ART page and a mark controller registrar, build a
 * RectangleConverter from both at construction, and leave subclasses to turn point arrays into
 * marks through ApplyPoints and UpdatePoints.
 */
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;

namespace AnnotationCore
{
  abstract class AnnotationToolBase
  {
    protected ImGearARTPage _page;
    protected AnnotationViews.MarkControllerRegistrar _registrar;
    private RectangleConverter _converter;

    protected RectangleConverter Converter
    {
      get { return _converter; }
      set { _converter = value; }
    }

    public abstract void ApplyPoints(ImGearPoint[] points, bool commit);
    public abstract void UpdatePoints(ImGearPoint[] points, bool commit);

    protected AnnotationToolBase(AnnotationViews.MarkControllerRegistrar registrar, ImGearARTPage page)
    {
      _registrar = registrar;
      _page = page;
      Converter = new RectangleConverter(_registrar, _page);
    }
  }
}
