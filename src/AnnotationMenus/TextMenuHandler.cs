/*
 * Maps a text mark's border width and style, orientation, border shading and pin alignment onto
 * menu items and back. ApplyMenuState picks a branch by comparing the item's Command with commands
 * on m_PageView and checks the item when its parameter equals the mark's value; anything else goes
 * to the base class. The setters write the value and then call SetInteractive(true).
 */
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.ART;

namespace AnnotationMenus
{
  class TextMenuHandler : App.Annotation.Tools.MarkControllerBase
  {
    private ImGearARTText text;

    public TextMenuHandler(AnnotationViews.IAnnotationView view, ImGearARTText text)
      : base(view)
    {
      this.text = text;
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

        // A text with no Border counts as width 0. A parameter whose index is 0 checks the item,
        // and any other index leaves it unchanged.
        if (this.text.Border != null ? this.text.Border.Width == width : width == 0)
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
        if (this.text.Border != null && this.text.Border.Style == style)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.FlipVerticalCommand)
      {
        if (!(menuItem.CommandParameter is ImGearOrientationModes))
        {
          return;
        }

        ImGearOrientationModes orientation = (ImGearOrientationModes)menuItem.CommandParameter;
        if (this.text.Orientation == orientation)
        {
          menuItem.IsChecked = true;
        }
      }
      else if (menuItem.Command == m_PageView.LastPageCommand)
      {
        // Border shading is copied straight into IsChecked after UpdateMenuItem, so this item is
        // cleared as well as set.
        UpdateMenuItem(ref menuItem);
        menuItem.IsChecked = this.text.BorderShading;
      }
      else if (menuItem.Command == m_PageView.PrintCommand)
      {
        if (!(menuItem.CommandParameter is ImGearARTPinAlignment))
        {
          return;
        }

        ImGearARTPinAlignment alignment = (ImGearARTPinAlignment)menuItem.CommandParameter;
        // Without a pin, no alignment item is checked, even though SetPinAlignment would create
        // one on demand.
        if (this.text.Pin != null && this.text.Pin.Alignment == alignment)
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
        if (this.text.Border == null)
        {
          this.text.Border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 0);
        }
        this.text.Border.Width = width;
        m_PageView.SetInteractive(true);
      }
    }

    public override void SetStyle(ImGearARTPenStyle style)
    {
      if (this.text.Border == null)
      {
        // A Border is created only when it is missing, black and with 1 as its second argument, so
        // the first style choice also brings a border into existence. SetWidth passes 0 there
        // instead.
        this.text.Border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1);
      }
      this.text.Border.Style = style;
      m_PageView.SetInteractive(true);
    }

    public override void SetOrientation(ImGearOrientationModes orientation)
    {
      this.text.Orientation = orientation;
      m_PageView.SetInteractive(true);
    }

    public override void SetBorderShading(bool shading)
    {
      this.text.BorderShading = shading;
      m_PageView.SetInteractive(true);
    }

    public override void SetPinAlignment(ImGearARTPinAlignment alignment)
    {
      if (this.text.Pin == null)
      {
        // A missing pin is created with a default ImGearRGBQuad colour so that the alignment has
        // an object to be stored on.
        this.text.Pin = new ImGearARTPin(new ImGearRGBQuad());
      }
      this.text.Pin.Alignment = alignment;
      m_PageView.SetInteractive(true);
    }

    public override ImGearARTMark GetMark()
    {
      return this.text;
    }
  }
}
