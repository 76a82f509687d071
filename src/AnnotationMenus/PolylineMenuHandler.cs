/*
 * Syncs a polyline mark with menu items for width, start and end head type, pen style and closed
 * state, and sets those properties from menu choices. Each setter ends by calling
 * SetInteractive(true) on the view, and commands not matched here fall through to the base class.
 */
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;

namespace AnnotationMenus
{
  class PolylineMenuHandler : App.Annotation.Tools.MarkControllerBase
  {
    private ImGearARTPolyline polyline;

    public PolylineMenuHandler(AnnotationViews.IAnnotationView view, ImGearARTPolyline polyline)
      : base(view)
    {
      this.polyline = polyline;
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

        if (this.polyline.Width == width)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.ZoomOutCommand)
      {
        // This branch checks the parameter type without returning early, so a parameter of any
        // other type simply leaves the item as it was.
        if (menuItem.CommandParameter is ImGearARTLineHeadType)
        {
          ImGearARTLineHeadType headType = (ImGearARTLineHeadType)menuItem.CommandParameter;
          if (this.polyline.StartHeadType == headType)
          {
            menuItem.IsChecked = true;
          }
        }
      }
      else if (menuItem.Command == m_PageView.RotateLeftCommand)
      {
        if (!(menuItem.CommandParameter is ImGearARTLineHeadType))
        {
          return;
        }

        ImGearARTLineHeadType headType = (ImGearARTLineHeadType)menuItem.CommandParameter;
        if (this.polyline.EndHeadType == headType)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.NextPageCommand)
      {
        // Unlike the other branches, this one assigns IsChecked outright after UpdateMenuItem
        // runs. The closed item is therefore cleared as well as set: when IsClosed is false, the
        // item ends up unchecked.
        UpdateMenuItem(ref menuItem);
        menuItem.IsChecked = this.polyline.IsClosed;
      }
      else if (menuItem.Command == m_PageView.RotateRightCommand)
      {
        if (menuItem.CommandParameter is ImGearARTPenStyle)
        {
          ImGearARTPenStyle style = (ImGearARTPenStyle)menuItem.CommandParameter;
          if (this.polyline.Style == style)
          {
            menuItem.IsChecked = true;
          }
        }
      }
      else
      {
        base.ApplyMenuState(ref menuItem);
      }
    }

    public override void SetWidth(int width)
    {
      // A negative width returns before any change, so neither the polyline nor the view is
      // touched. The head type, style and closed setters accept any value.
      if (width < 0)
      {
        return;
      }
      this.polyline.Width = width;
      m_PageView.SetInteractive(true);
    }

    public override void SetStartHeadType(ImGearARTLineHeadType headType)
    {
      this.polyline.StartHeadType = headType;
      m_PageView.SetInteractive(true);
    }

    public override void SetEndHeadType(ImGearARTLineHeadType headType)
    {
      this.polyline.EndHeadType = headType;
      m_PageView.SetInteractive(true);
    }

    public override void SetStyle(ImGearARTPenStyle style)
    {
      this.polyline.Style = style;
      m_PageView.SetInteractive(true);
    }

    public override void SetClosed(bool closed)
    {
      this.polyline.IsClosed = closed;
      m_PageView.SetInteractive(true);
    }

    /// <summary>
    /// Returns the same polyline passed to the constructor, so edits made through the setters show
    /// on it.
    /// </summary>
    public override ImGearARTMark GetMark()
    {
      return this.polyline;
    }
  }
}
