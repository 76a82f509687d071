/*
 * Presents a rectangle annotation's border, fill, opacity and visibility for a property grid.
 * Border settings are edited on an inherited border object kept beside the mark. It starts as the
 * mark's own border or a default one, and edits reach the mark only while the mark has a border.
 * BorderVisible switches the mark between no border and that object, so a hidden border's color,
 * style and width are kept until it is shown again.
 */
using System.ComponentModel;
using ImageGear.ART;
using ImageGear.Core;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
   class PropertyWrapperRectangle : ArtMarkPropertyWrapper
   {
      ImGearARTRectangle mark;

      /// <summary>
      /// The cast throws if the mark is not a rectangle.
      /// </summary>
      public PropertyWrapperRectangle(ImGearARTMark mark, IImGearResolution res)
      {
         resolution = res;
         untypedMark = mark;
         this.mark = (ImGearARTRectangle)mark;
         MarkTypeName = "Rectangle";
         // A mark without a border gets a default black, 1-wide, solid one to edit.
         border = this.mark.Border;
         if (border == null) border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1, ImGearARTPenStyle.Solid);
      }

      [Category("Border")]
      [DisplayName("Color")]
      public Color BorderColor 
      { 
         get
         {
            return ToWPFColor(border.Color);
         }
         set
         {
            border.Color = ToImGearColor(value);
            // The edit is always kept in border, but it is written back only while a border is
            // attached, so changing the color of a hidden border does not make it visible.
            if (mark.Border != null)
               mark.Border = border;
            OnPropertyChanged();
         }
      }

      [Category("Border")]
      [DisplayName("Style")]
      public ImGearARTPenStyle BorderStyle
      {
         get
         {
            return border.Style;
         }
         set
         {
            border.Style = value;
            if(mark.Border != null)
            mark.Border = border;
            OnPropertyChanged();
         }
      }

      [Category("Border")]
      [DisplayName("Width")]
      [MinMaxValue(0, 10)]
      public int BorderWidth
      {
         get 
         {
            return border.Width;
         }
         set
         {
            border.Width = value;
            if(mark.Border != null)
               mark.Border = border;
            OnPropertyChanged();
         }
      }

      [Category("Border")]
      [DisplayName("Visibility")]
      public bool BorderVisible
      {
         get 
         {
            // No flag on the border records visibility: a null Border on the mark means hidden.
            return mark.Border != null;
         }
         set
         {
            // Turning visibility on while a border is already attached does nothing, so that
            // border is not replaced.
            if (value == false)
               mark.Border = null;
            else if (mark.Border == null)
               mark.Border = border;
            OnPropertyChanged();
         }
      }

      [Category("General")]
      [DisplayName("Fill Color")]
      public Color FillColor 
      {
         get
         {
            // The fill is converted to a WPF Color on each read and back with ToImGearColor on
            // each write.
            return ToWPFColor(mark.FillColor);
         }
         set
         {
            mark.FillColor = ToImGearColor(value);
            OnPropertyChanged();
         }
      }

      [Category("General")]
      [DisplayName("Opacity")]
      [MinMaxValue(0, 255)]
      public int Opacity
      {
         get
         {
            return mark.Opacity;
         }
         set
         {
            mark.Opacity = value;
            OnPropertyChanged();
         }
      }

      [Category("General")]
      [DisplayName("Visibility")]
      public bool Visibility
      {
         get
         {
            return mark.Visible;
         }
         set
         {
            mark.Visible = value;
            OnPropertyChanged();
         }
      }
   }

}
