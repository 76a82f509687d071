/*
 * Exposes a text annotation mark's settings as named, grouped properties for a property grid. Each
 * setter writes to the mark and raises a change notification. The border, pin, callout and callout
 * line are kept as cached objects, which get defaults when the mark has none. The visibility
 * properties attach the cached object to the mark or detach it. Color, style and width edits
 * change the cached object and push it to the mark only while that part is attached, so settings
 * made while a part is hidden take effect when it is shown. Text and FileName share the mark's
 * Text field and split it by TextType.
 */
using System;
using ImageGear.ART;
using ImageGear.Display;
using ImageGear.Core;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal sealed class PropertyWrapperText : ArtMarkPropertyWrapper
    {
        private ImGearARTText mark;
        /// <summary>
        /// These cached parts outlive detaching: hiding a part only clears the mark's reference, so
        /// showing it again restores the settings held here.
        /// </summary>
        private ImGearARTPin pin;
        private ImGearARTCallout callout;
        private ImGearARTBorder calloutborder;

        /// <summary>
        /// The cast throws if the mark is not a text mark. Parts the mark lacks get defaults, so
        /// their settings can be edited before they are shown.
        /// </summary>
        public PropertyWrapperText(ImGearARTMark mark, IImGearResolution res)
        {
            resolution = res;
            untypedMark = mark;
            this.mark = (ImGearARTText)mark;
            MarkTypeName = "Text";
            border = this.mark.Border;
            // This default black, solid border of width 1 is only cached here and is not attached
            // to the mark until BorderVisible is set to true.
            if (border == null) border = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1, ImGearARTPenStyle.Solid);
            pin = this.mark.Pin;
            if (pin == null) pin = new ImGearARTPin(new ImGearRGBQuad(0, 0, 0));
            callout = this.mark.Callout;
            if (callout == null) callout = new ImGearARTCallout();
            // The line is read from the cached callout, so when the mark has no callout this is
            // the line of the freshly created default.
            calloutborder = callout.Line;
            if (calloutborder == null) calloutborder = new ImGearARTBorder(new ImGearRGBQuad(0, 0, 0), 1, ImGearARTPenStyle.Solid);
        }

        #region General

        [DisplayName("Visibility"), Category("General")]
        public bool Visibility
        {
            get
            {
                    return ((ImGearARTMark)this.mark).Visible;
            }
            set
            {
                ((ImGearARTMark)this.mark).Visible = value;
                OnPropertyChanged("Visibility");
            }
        }
       
        [Category("General"), DisplayName("Fill Color")]
        public Color FillColor
        {
            get
            {
                // Colors are converted between WPF and ImageGear forms by the inherited ToWPFColor
                // and ToImGearColor helpers, both on read and on write.
                return ToWPFColor(mark.FillColor);
            }
            set
            {
                mark.FillColor = ToImGearColor(value);
                OnPropertyChanged("FillColor");
            }

        }

        [Category("General"), DisplayName("Text Color")]
        public Color TextColor
        {
            get
            {
                return ToWPFColor(mark.TextColor);
            }
            set
            {
                mark.TextColor = ToImGearColor(value);
                OnPropertyChanged("TextColor");
            }

        }

        /// <summary>
        /// The 0 to 255 range only bounds the grid's editor; the setter itself passes any value
        /// through to the mark.
        /// </summary>
        [Category("General"), DisplayName("Opacity"), MinMaxValue(0, 255)]
        public int Opacity
        {
            get { return mark.Opacity; }
            set 
            {
                mark.Opacity = value;
                OnPropertyChanged("Opacity"); 
            }
        }

        [Category("General"), DisplayName("Orientation")]
        public ImGearOrientationModes Orientation
        {
            get { return mark.Orientation; }
            set
            {
                mark.Orientation = value;
                OnPropertyChanged("Orientation"); 
            }
        }

        [Category("General"), DisplayName("Shading")]
        public bool Shading
        {
            get { return mark.BorderShading; }
            set
            {
                mark.BorderShading = value;
                OnPropertyChanged("Shading"); 
            }
        }

        [Category("General"), DisplayName("Text Opacity"), MinMaxValue(0, 255)]
        public int TextOpacity
        {
            get { return mark.TextOpacity; }
            set
            {
                mark.TextOpacity = value;
                OnPropertyChanged("TextOpacity"); 
            }
        }

        [Category("General"), DisplayName("Type")]
        public ImGearARTTextType TextType
        {
            get
            {
                return mark.TextType;
            }
            set
            {
                // Unlike the other setters, this one writes and notifies only on a real change.
                // Changing the type decides which of Text and FileName can be used.
                if (mark.TextType != value)
                {
                    mark.TextType = value;
                    OnPropertyChanged("TextType");
                }
            }
        }

        [Category("General"), DisplayName("Text")]
        public string Text
        {
            get 
            {
                // For any type other than Text the getter throws, so the value is readable only in
                // Text mode. It reads ActualText, while the setter writes Text.
                if (mark.TextType != ImGearARTTextType.Text) throw new NotImplementedException();
                return mark.ActualText;
            }
            set
            {
                mark.Text = value;
                OnPropertyChanged("Text");
            }
        }

        [Category("General"), DisplayName("File Name"), Editor("ImageGear.Windows.Controls.MarkPropertyGrid.FileNameEditor")]
        public string FileName
        {
            get
            {
                // In the modes other than Text, the mark's Text field holds the file name. Both
                // accessors throw while the type is Text.
                if (mark.TextType == ImGearARTTextType.Text) throw new NotImplementedException();
                return mark.Text;
            }
            set
            {
                if (mark.TextType != ImGearARTTextType.Text)
                {
                    mark.Text = value;
                    OnPropertyChanged("FileName");
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }

        [Category("General"), DisplayName("Alignment, Horizontal")]
        public ImGearAlignmentHModes AlignmentH
        {
            get { return mark.AlignmentH; }
            set
            {
                mark.AlignmentH = value;
                OnPropertyChanged("AlignmentH"); 
            }
        }

        [Category("General"), DisplayName("Alignment, Vertical")]
        public ImGearAlignmentVModes AlignmentV
        {
            get { return mark.AlignmentV; }
            set
            {
                mark.AlignmentV = value;
                OnPropertyChanged("AlignmentV"); 
            }
        }

        [Category("General"), DisplayName("Text Trimming")]
        public ImGearARTTextTrimming TextTrimming
        {
            get { return mark.TextTrimming; }
            set
            {
                mark.TextTrimming = value;
                OnPropertyChanged("TextTrimming");
            }
        }

        #endregion

        #region Border

        [Category("Border"), DisplayName("Color")]
        public Color BorderColor
        {
            get 
            {
                return ToWPFColor(border.Color);
            }
            set
            {
                // The change goes to the cached border and is copied to the mark only while a
                // border is attached. Otherwise it waits until BorderVisible attaches the cached
                // border.
                border.Color = ToImGearColor(value);
                if (mark.Border != null)
                    mark.Border = border;
                OnPropertyChanged("BorderColor");
            }
        }

        [Category("Border"), DisplayName("Style")]
        public ImGearARTPenStyle BorderStyle
        {
            get { return border.Style; }
            set
            {
                border.Style = value;
                if (mark.Border != null)
                    mark.Border = border;
                OnPropertyChanged("BorderStyle");
            }
        }

        [Category("Border"), DisplayName("Width"), MinMaxValue(0, 10)]
        public int BorderWidth
        {
            get { return border.Width; }
            set
            {
                border.Width = value;
                if (mark.Border != null)
                    mark.Border = border;
                OnPropertyChanged("BorderWidth");
            }
        }

        [Category("Border"), DisplayName("Visibility")]
        public bool BorderVisible
        {
            // The border counts as visible exactly when the mark holds a border object.
            get { return mark.Border != null; }
            set
            {
                if (value)
                {
                    if (mark.Border == null)
                        mark.Border = border;
                }
                else
                {
                    // Detaching leaves the cached border untouched, so its color, style and width
                    // come back when the border is shown again.
                    mark.Border = null;
                }
                OnPropertyChanged("BorderVisible");
            }
        }

        #endregion

        #region Callout

        [Category("Callout"), DisplayName("Type")]
        public ImGearARTCalloutType CalloutType
        {
            get { return callout.Type; }
            set
            {
                // The callout follows the same pattern as the border: the cached callout is
                // updated and pushed to the mark only while one is attached.
                callout.Type = value;
                if (mark.Callout != null)
                    mark.Callout = callout;
                OnPropertyChanged("CalloutType");
            }
        }

        [Category("Callout"), DisplayName("Visibility")]
        public bool CalloutVisible
        {
            get { return mark.Callout != null; }
            set
            {
                if (!value)
                {
                    if (mark.Callout != null)
                        mark.Callout = null;
                }
                else
                {
                    if (mark.Callout == null)
                    {
                        // The cached callout is attached together with whatever line it holds at
                        // this moment, including a line removed earlier if that was done while it
                        // was detached.
                        mark.Callout = callout;
                    }
                }
                OnPropertyChanged("CalloutVisible");
            }
        }

        [Category("Callout"), DisplayName("Border, Color")]
        public Color CalloutBorderColor
        {
            get { return ToWPFColor(calloutborder.Color); }
            set
            {
                calloutborder.Color = ToImGearColor(value);
                // The callout line is pushed only when both the callout and its line are attached.
                // A hidden line keeps the new setting in calloutborder.
                if (mark.Callout != null)
                {
                    if (mark.Callout.Line != null)
                        mark.Callout.Line = calloutborder;
                }
                OnPropertyChanged("CalloutBorderColor");
            }
        }

        [Category("Callout"), DisplayName("Border, Style")]
        public ImGearARTPenStyle CalloutBorderStyle
        {
            get { return calloutborder.Style; }
            set
            {
                calloutborder.Style = value;
                if (mark.Callout != null)
                {
                    if (mark.Callout.Line != null)
                        mark.Callout.Line = calloutborder;
                }
                OnPropertyChanged("CalloutBorderStyle");
            }
        }

        [Category("Callout"), DisplayName("Border, Width"), MinMaxValue(0, 10)]
        public int CalloutBorderWidth
        {
            get { return calloutborder.Width; }
            set
            {
                calloutborder.Width = value;
                if (mark.Callout != null)
                {
                    if (mark.Callout.Line != null)
                        mark.Callout.Line = calloutborder;
                }
                OnPropertyChanged("CalloutBorderWidth");
            }
        }

        [Category("Callout"), DisplayName("Border, Visibility")]
        public bool CalloutBorderVisible
        {
            // With no callout attached this is false, whatever the cached callout's line holds.
            get { return mark.Callout == null ? false : mark.Callout.Line != null; }
            set
            {
                if (value)
                {
                    // Showing the line needs an attached callout. If the callout is hidden this
                    // does nothing, but the change notification is still raised.
                    if (mark.Callout != null)
                    {
                        if (mark.Callout.Line == null)
                            mark.Callout.Line = calloutborder;
                    }
                }
                else
                {
                    // Clearing the line of the attached callout leaves calloutborder intact for a
                    // later show.
                    if (mark.Callout != null)
                        mark.Callout.Line = null;
                }
                OnPropertyChanged("CalloutBorderVisible");
            }
        }

        #endregion

        #region Pin

        [Category("Pin"), DisplayName("Alignment")]
        public ArtMarkPropertyWrapper.ReadableImGearARTPinAlignment PinAlignment
        {
            // Values are converted between ImGearARTPinAlignment and the wrapper's
            // ReadableImGearARTPinAlignment by a plain cast, so the two enums are matched by
            // numeric value.
            get { return (ArtMarkPropertyWrapper.ReadableImGearARTPinAlignment)pin.Alignment; }
            set
            {
                pin.Alignment = (ImGearARTPinAlignment)value;
                // As with the border, the cached pin is copied to the mark only while a pin is
                // attached.
                if (mark.Pin != null)
                    mark.Pin = pin;
                OnPropertyChanged("PinAlignment");
            }
        }

        [Category("Pin"), DisplayName("Visibility")]
        public bool PinVisibility
        {
            get { return mark.Pin != null; }
            set
            {
                if (value)
                {
                    if (mark.Pin == null)
                        mark.Pin = pin;
                }
                else
                {
                    if (mark.Pin != null)
                        mark.Pin = null;
                }
                OnPropertyChanged("PinVisibility");
            }
        }

        #endregion

        #region Font

        [Category("Font")]
        [DisplayName("Name")]
        public string FontName
        {
            get { return mark.FontName; }
            set
            {
                mark.FontName = value;
                OnPropertyChanged("FontName");
            }

        }

        /// <summary>
        /// The grid limits the size to the range 0.1 to 300. The setter does not clamp.
        /// </summary>
        [Category("Font")]
        [DisplayName("Size")]
        [MinMaxValue(0.1, 300)]
        public float FontSize
        {
            get { return mark.FontSize; }
            set
            {
                mark.FontSize = value;
                OnPropertyChanged("FontSize");
            }

        }

        [Category("Font")]
        [DisplayName("Style, Bold")]
        public bool StyleBoldFont
        {
            // Each style property tests one flag bit and changes only that bit. For example,
            // Bold|Italic with StyleBoldFont set to false becomes Italic.
            get { return (mark.FontStyleART & ImGearARTFontStyles.Bold) == ImGearARTFontStyles.Bold; }
            set
            {
                if (value)
                    mark.FontStyleART |= ImGearARTFontStyles.Bold;
                else
                    mark.FontStyleART &= ~ImGearARTFontStyles.Bold;
                OnPropertyChanged("StyleBoldFont");
            }

        }

        [Category("Font")]
        [DisplayName("Style, Italic")]
        public bool StyleItalicFont
        {
            get { return (mark.FontStyleART & ImGearARTFontStyles.Italic) == ImGearARTFontStyles.Italic; }
            set
            {
                if (value)
                    mark.FontStyleART |= ImGearARTFontStyles.Italic;
                else
                    mark.FontStyleART &= ~ImGearARTFontStyles.Italic;
                OnPropertyChanged("StyleItalicFont");
            }

        }

        [Category("Font")]
        [DisplayName("Style, Underline")]
        public bool StyleUnderlineFont
        {
            get { return (mark.FontStyleART & ImGearARTFontStyles.Underline) == ImGearARTFontStyles.Underline; }
            set
            {
                if (value)
                    mark.FontStyleART |= ImGearARTFontStyles.Underline;
                else
                    mark.FontStyleART &= ~ImGearARTFontStyles.Underline;
                OnPropertyChanged("StyleUnderlineFont");
            }

        }

        #endregion //Font

    }
}
