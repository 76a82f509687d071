/*
 * Reflects a poly ruler mark's settings in menu items and writes menu choices back to it.
 * ApplyMenuState matches each item's Command against commands on m_PageView, compares the item's
 * parameter with the matching ruler property, and checks the item on equality; any other command
 * goes to the base class. The Set methods assign the chosen value to the ruler and then call
 * SetInteractive(true) on the view, and GetMark hands back that same ruler.
 */
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;

namespace AnnotationMenus
{
  class PolyRulerMenuHandler : App.Annotation.Tools.MarkControllerBase
  {
    private ImGearARTPolyRuler ruler;

    public PolyRulerMenuHandler(AnnotationViews.IAnnotationView view, ImGearARTPolyRuler ruler)
      : base(view)
    {
      this.ruler = ruler;
    }

    protected override void ApplyMenuState(ref MenuItem menuItem)
    {
      // FindIndex turns the item's CommandParameter into an int, and a negative result ends the
      // method with the item untouched. IsChecked is only ever set to true here, so a non-matching
      // item keeps the state it arrived with.
      if (menuItem.Command == m_PageView.ZoomInCommand)
      {
        int width = m_PageView.FindIndex(menuItem.CommandParameter);
        if (width < 0)
        {
          return;
        }

        if (this.ruler.Width == width)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.RotateRightCommand)
      {
        // Pen style items must carry an ImGearARTPenStyle parameter; anything else returns before
        // the cast below.
        if (!(menuItem.CommandParameter is ImGearARTPenStyle))
        {
          return;
        }

        ImGearARTPenStyle style = (ImGearARTPenStyle)menuItem.CommandParameter;
        if (this.ruler.Style == style)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.FlipHorizontalCommand)
      {
        int precision = m_PageView.FindIndex(menuItem.CommandParameter);
        if (precision < 0)
        {
          return;
        }

        if (this.ruler.Precision == precision)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.PreviousPageCommand)
      {
        int startLength = m_PageView.FindIndex(menuItem.CommandParameter);
        if (startLength < 0)
        {
          return;
        }

        if (this.ruler.StartLineLength == startLength)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.FirstPageCommand)
      {
        int endLength = m_PageView.FindIndex(menuItem.CommandParameter);
        if (endLength < 0)
        {
          return;
        }

        if (this.ruler.EndLineLength == endLength)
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
      // A negative width is ignored, so the ruler keeps its width and SetInteractive is not
      // called. SetPrecision does the same, but the start and end line length setters have no such
      // check.
      if (width < 0)
      {
        return;
      }
      this.ruler.Width = width;
      m_PageView.SetInteractive(true);
    }

    public override void SetStyle(ImGearARTPenStyle style)
    {
      this.ruler.Style = style;
      m_PageView.SetInteractive(true);
    }

    public override void SetPrecision(int precision)
    {
      if (precision < 0)
      {
        return;
      }
      this.ruler.Precision = precision;
      m_PageView.SetInteractive(true);
    }

    public override void SetStartLineLength(int length)
    {
      this.ruler.StartLineLength = length;
      m_PageView.SetInteractive(true);
    }

    public override void SetEndLineLength(int length)
    {
      this.ruler.EndLineLength = length;
      m_PageView.SetInteractive(true);
    }

    public override ImGearARTMark GetMark()
    {
      return this.ruler;
    }
  }
}
