/*
 * Wraps a straight ruler annotation so a property grid can show and edit its pen, ruler-end,
 * precision and font settings. Reads go straight to the mark, and writes go straight to it
 * followed by OnPropertyChanged, so no edit state lives in the wrapper. The measurement unit is
 * derived from the ruler's label through a lookup map and cannot be set, and it falls back to
 * inches when the label is not recognised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using ImageGear.ART;
using ImageGear.Core;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using AnnotationViews;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
   /// <summary>
   /// Typed wrapper for a mark that must be a ruler; it shares the untyped mark and resolution with
   /// the base class.
   /// </summary>
   class PropertyWrapperRuler : ArtMarkPropertyWrapper
   {
      /// <summary>
      /// Typed reference to the object also held in untypedMark, used by every property below.
      /// </summary>
      ImGearARTRuler mark;
      /// <summary>
      /// Map from label text to unit, created in the constructor and used only by the
      /// MeasurementUnits getter.
      /// </summary>
      MeasurementUnitMap measurementUnits;
      public PropertyWrapperRuler(ImGearARTMark mark, IImGearResolution res)
      {
         resolution = res;
         this.untypedMark = mark;
         // The cast comes after two inherited members are assigned, but any mark that is not a
         // ruler still makes the constructor throw InvalidCastException.
         this.mark = (ImGearARTRuler)mark;
         // The display name is looked up by numeric id through StringResolver.GetString.
         MarkTypeName = StringResolver.GetString(350159596);
         measurementUnits = new MeasurementUnitMap();
      }

      /// <summary>
      /// The editor is bounded to 0–255, but the setter applies no bound of its own.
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
            // Each read converts the mark's color into a WPF Color, and the setter converts the
            // chosen color back before storing it.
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
      /// Lengths of the two end lines are edited separately, each in the range 0–100.
      /// </summary>
      [Category("Ruler")]
      [DisplayName("Start Line Length")]
      [MinMaxValue(0, 100)]
      public int StartLineLength
      {
         get
         {
            return mark.StartLineLength;
         }
         set
         {
            mark.StartLineLength = value;
            OnPropertyChanged();
         }
      }

      [Category("Ruler")]
      [DisplayName("End Line Length")]
      [MinMaxValue(0, 100)]
      public int EndLineLength
      {
         get
         {
            return mark.EndLineLength;
         }
         set
         {
            mark.EndLineLength = value;
            OnPropertyChanged();
         }
      }

      /// <summary>
      /// A derived value with no setter, so the grid shows it but does not let it be changed here.
      /// </summary>
      [Category("Ruler")]
      [DisplayName("Measurement Units")]
      public ImGearARTMeasurementUnit MeasurementUnits
      {
         get
         {
            string s = mark.Label;
            // One fixed substring in the label is replaced everywhere with another before the text
            // is used as the map key.
            s = s.Replace(ShapeStrings.DecodeString(350159587), ShapeStrings.DecodeString(350159585));
            try
            {
               // A label the map does not contain raises KeyNotFoundException, which is caught so
               // the property reports Inch rather than failing.
               return measurementUnits[s];
            }
            catch(KeyNotFoundException)
            {
               return ImGearARTMeasurementUnit.Inch;
            }
         }
      }

      /// <summary>
      /// Precision is edited in the range 0–10 and written to the mark unchanged.
      /// </summary>
      [Category("Ruler")]
      [DisplayName("Precision")]
      [MinMaxValue(0, 10)]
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
      /// The minimum of 0.1 keeps the editor away from a zero font size; 300 is the upper bound.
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
            // Tests the Bold bit alone, so the result does not depend on whether Italic or
            // Underline is also set.
            return (mark.FontStyleART & ImGearARTFontStyles.Bold) == ImGearARTFontStyles.Bold;
         }
         set
         {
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
            // Only the Italic bit changes: OR adds it, AND with its complement removes it; for
            // example, Bold|Italic set to false leaves Bold.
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
