/*
 * Lets a property grid edit a protractor annotation mark through typed properties in the General,
 * Protractor, Aspect ratio and Font categories. Every getter reads the wrapped mark directly and
 * every setter writes the value into it and then calls OnPropertyChanged, so the mark is the only
 * store of state. The font style flags are shown as three separate booleans, each changing only
 * its own bit of the mark's style value.
 */
using System.ComponentModel;
using ImageGear.ART;
using ImageGear.Core;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using AnnotationViews;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
   /// <summary>
   /// Typed wrapper for a mark that must already be a protractor; the base class receives the same
   /// mark untyped along with the resolution.
   /// </summary>
   class PropertyWrapperProtractor : ArtMarkPropertyWrapper
   {
      /// <summary>
      /// The concrete-typed reference to the same object stored in untypedMark.
      /// </summary>
      ImGearARTProtractor mark;
      public PropertyWrapperProtractor(ImGearARTMark mark, IImGearResolution res)
      {
         // resolution and untypedMark are assigned before the cast, but if the cast fails the
         // constructor still throws, so no half-built wrapper is returned.
         resolution = res;
         this.untypedMark = mark;
         this.mark = (ImGearARTProtractor)mark;
         // The display name comes from AnnotatorStrings.DecodeString by numeric id.
         MarkTypeName = AnnotatorStrings.DecodeString(350159595);
      }

      /// <summary>
      /// The 0–255 range applies to the grid's editor only; the value is passed to the mark as
      /// given.
      /// </summary>
      [Category("General")]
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
      [DisplayName("Color")]
      public Color Color
      {
         get
         {
            // Converted on each read from the mark's color type to a WPF Color; the setter does
            // the reverse with ToImGearColor.
            return ToWPFColor(mark.Color);
         }
         set
         {
            mark.Color = ToImGearColor(value);
            OnPropertyChanged();
         }
      }

      [Category("General")]
      [DisplayName("Style")]
      public ImGearARTPenStyle Style
      {
         get
         {
            return mark.Style;
         }
         set
         {
            mark.Style = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// The editor offers pen widths from 0 to 10.
      /// </summary>
      [Category("General")]
      [MinMaxValue(0, 10)]
      public int Width
      {
         get
         {
            return mark.Width;
         }
         set
         {
            mark.Width = value;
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

      /// <summary>
      /// Arc radius is edited as an int from 0 to 100 and stored on the mark unchanged.
      /// </summary>
      [Category("Protractor")]
      [DisplayName("Arc Radius")]
      [MinMaxValue(0, 100)]
      public int ArcRadius
      {
         get
         {
            return mark.ArcRadius;
         }
         set
         {
            mark.ArcRadius = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// The four aspect values are separate properties, each written on its own. Changing a
      /// numerator and a denominator therefore takes two sets and raises two change notifications,
      /// with the mark holding the mixed state in between.
      /// </summary>
      [Category("Aspect ratio")]
      [DisplayName("Aspect Denominator X")]
      [MinMaxValue(0, 100)]
      public int AspectDenominatorX
      {
         get
         {
            return mark.AspectDenominatorX;
         }
         set
         {
            mark.AspectDenominatorX = value;
            OnPropertyChanged();
         }
      }

      [Category("Aspect ratio")]
      [DisplayName("Aspect Denominator Y")]
      [MinMaxValue(0, 100)]
      public int AspectDenominatorY
      {
         get
         {
            return mark.AspectDenominatorY;
         }
         set
         {
            mark.AspectDenominatorY = value;
            OnPropertyChanged();
         }
      }

      [Category("Aspect ratio")]
      [DisplayName("Aspect Numerator X")]
      [MinMaxValue(0, 100)]
      public int AspectNumeratorX
      {
         get 
         {
            return mark.AspectNumeratorX;
         }
         set 
         {
            mark.AspectNumeratorX = value;
            OnPropertyChanged();
         }
      }

      [Category("Aspect ratio")]
      [DisplayName("Aspect Numerator Y")]
      [MinMaxValue(0, 100)]
      public int AspectNumeratorY
      {
         get
         {
            return mark.AspectNumeratorY;
         }
         set
         {
            mark.AspectNumeratorY = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// Precision is limited to 0–10 in the editor.
      /// </summary>
      [Category("Protractor")]
      [MinMaxValue(0, 10)]
      [DisplayName("Precision")]
      public int Precision
      {
         get
         {
            return mark.Precision;
         }
         set
         {
            mark.Precision = value;
            OnPropertyChanged();
         }
      }  

      [Category("Font")]
      [DisplayName("Name")]
      public string FontName
      {
         get
         {
            return mark.FontName;
         }
         set
         {
            mark.FontName = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// The float range 0.1–300 stops the editor from offering a zero font size.
      /// </summary>
      [Category("Font")]
      [DisplayName("Size")]
      [MinMaxValue(0.1, 300)]
      public float FontSize
      {
         get
         {
            return mark.FontSize;
         }
         set
         {
            mark.FontSize = value;
            OnPropertyChanged();
         }
      }

      [Category("Font")]
      [DisplayName("Style, Bold")]
      public bool StyleBoldFont
      {
         get
         {
            // The getter is true only when the Bold bit is set, whatever the other style bits
            // hold.
            return (mark.FontStyleART & ImGearARTFontStyles.Bold) == ImGearARTFontStyles.Bold;
         }
         set
         {
            // OR sets the bit and AND NOT clears it, so Italic and Underline keep their state; for
            // example, Italic with value true becomes Bold|Italic.
            if (value)
               mark.FontStyleART |= ImGearARTFontStyles.Bold;
            else
               mark.FontStyleART &= ~ImGearARTFontStyles.Bold;
            OnPropertyChanged();
         }
      }
     
      [Category("Font")]
      [DisplayName("Style, Italic")]
      public bool StyleItalicFont
      {
         get
         {
            return (mark.FontStyleART & ImGearARTFontStyles.Italic) == ImGearARTFontStyles.Italic;
         }
         set
         {
            if (value)
               mark.FontStyleART |= ImGearARTFontStyles.Italic;
            else
               mark.FontStyleART &= ~ImGearARTFontStyles.Italic;
            OnPropertyChanged();
         }
      }

      [Category("Font")]
      [DisplayName("Style, Underline")]
      public bool StyleUnderlineFont
      {
         get
         {
            return (mark.FontStyleART & ImGearARTFontStyles.Underline) == ImGearARTFontStyles.Underline;
         }
         set
         {
            if (value)
               mark.FontStyleART |= ImGearARTFontStyles.Underline;
            else
               mark.FontStyleART &= ~ImGearARTFontStyles.Underline;
            OnPropertyChanged();
         }
      }
   }
}
