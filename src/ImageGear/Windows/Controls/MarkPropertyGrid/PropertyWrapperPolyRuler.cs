/*
 * Exposes a poly-ruler annotation's settings to a property grid, with the Category attributes
 * grouping them as general pen settings, ruler ends and precision, and font. Each getter reads the
 * wrapped mark live and each setter writes straight into it before calling OnPropertyChanged, so
 * nothing is cached apart from the unit lookup map. The measurement unit is the one read-only
 * value: it is worked out from the mark's label text and has no setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ImageGear.ART;
using ImageGear.Core;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using AnnotationViews;
using App.Encoding;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
   /// <summary>
   /// Typed wrapper for a mark that must already be a poly ruler; the constructor also fills the
   /// inherited untypedMark, resolution and MarkTypeName members.
   /// </summary>
   class PropertyWrapperPolyRuler : ArtMarkPropertyWrapper
   {
      /// <summary>
      /// Same object as untypedMark, held under its concrete type so every property can reach ruler
      /// members without casting again.
      /// </summary>
      ImGearARTPolyRuler mark;
      /// <summary>
      /// Label-to-unit lookup, built once per wrapper and read only by MeasurementUnits.
      /// </summary>
      MeasurementUnitMap measurementUnits;
      public PropertyWrapperPolyRuler(ImGearARTMark mark, IImGearResolution res)
      {
         // Direct cast: a mark of another type throws InvalidCastException here, before any
         // inherited member has been assigned.
         this.mark = (ImGearARTPolyRuler)mark;
         untypedMark = mark;
         // The display name is fetched by numeric id through ShapeStrings.DecodeString rather than
         // written as a literal.
         MarkTypeName = ShapeStrings.DecodeString(350159594);
         resolution = res;
         measurementUnits = new MeasurementUnitMap();
      }
     
     /// <summary>
     /// The MinMaxValue attribute bounds the grid's editor to 0–255; the setter itself hands any
     /// int to the mark unchanged.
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
            // The color is converted on every read from the mark's color type to a WPF Color by
            // the inherited helper, and the setter converts it back.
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
      /// Editor range 0–100 for the short line drawn at the start; EndLineLength below uses the
      /// same range.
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
      /// Read-only: with no setter the grid can show the unit but cannot change it here.
      /// </summary>
      [Category("Ruler")]
      [DisplayName("Measurement Units")]
      public ImGearARTMeasurementUnit MeasurementUnits
      {
         get 
         {
            string s = mark.Label;
            // The label is rewritten first, with every occurrence of one fixed substring replaced
            // by another, and the result is used as the lookup key.
            s = s.Replace(ShapeStrings.DecodeString(350159587), ShapeStrings.DecodeString(350159585));
            try
            {
               // If the map's indexer throws KeyNotFoundException, for example for a custom or
               // empty label, Inch is returned instead of the exception reaching the grid.
               return measurementUnits[s];
            }
            catch(KeyNotFoundException)
            {
               return ImGearARTMeasurementUnit.Inch;
            }
         }
      }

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
      /// Float range 0.1–300 keeps the editor from offering a zero or negative font size.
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
            // Bold is one bit of the FontStyleART flag set. The getter masks it out, and the
            // setter ORs it in or clears it with AND NOT, leaving the other bits alone; for
            // example, Bold|Italic set to false becomes Italic.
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
