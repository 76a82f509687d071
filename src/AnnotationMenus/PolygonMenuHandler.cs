/*
 * Applies the same menu pattern as the other handlers to a polygon whose width and pen style live
 * on an optional Border, which the setters create when it is absent.
 */
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;

namespace AnnotationMenus
{
  class PolygonMenuHandler : App.Annotation.Tools.MarkControllerBase
  {
    private ImGearARTPolygon polygon;

    public PolygonMenuHandler(AnnotationViews.IAnnotationView view, ImGearARTPolygon polygon)
      : base(view)
    {
      this.polygon = polygon;
    }

    protected override void ApplyMenuState(ref MenuItem menuItem)
    {
      if (menuItem.Command == m_PageView.ZoomInCommand)
      {
        int width = m_PageView.FindIndex(menuItem.CommandParameter);
        if (width < 0)
        {
          return;
        }

        // With no Border the polygon counts as width 0, so only an item whose parameter maps to
        // index 0 is checked; a style item is never checked without a Border.
        if (this.polygon.Border != null ? this.polygon.Border.Width == width : width == 0)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.RotateRightCommand)
      {
        if (!(menuItem.CommandParameter is ImGearARTPenStyle))
        {
          return;
        }

        ImGearARTPenStyle style = (ImGearARTPenStyle)menuItem.CommandParameter;
        if (this.polygon.Border != null && this.polygon.Border.Style == style)
        {
          menuItem.IsChecked = true;
        }
      }
      else
      {
        base.ApplyMenuState(ref menuItem);
      }
    }

    public override void SetWidth(int width)
    {
      if (width >= 0)
      {
        // A missing border is created black with 0 as its second argument before Width is
        // overwritten. SetStyle below passes 1 instead, and a negative width leaves Border null.
        if (this.polygon.Border == null)
        {
          this.polygon.Border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 0);
        }
        this.polygon.Border.Width = width;
        m_PageView.SetInteractive(true);
      }
    }

    public override void SetStyle(ImGearARTPenStyle style)
    {
      if (this.polygon.Border == null)
      {
        this.polygon.Border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1);
      }
      this.polygon.Border.Style = style;
      m_PageView.SetInteractive(true);
    }

    public override ImGearARTMark GetMark()
    {
      return this.polygon;
    }
  }
}
