/*
 * Edits a colour property through three red, green and blue rows, each with a text box and a 0–255
 * slider, shown under a sample swatch. Moving a slider rebuilds the colour from all three sliders,
 * updates the swatch and writes the colour to the property. Typing a valid number moves the
 * matching slider, which then drives that same path. The property's own change notifications flow
 * back through UpdateControls. The initialized flag stops values from being written while the
 * controls are being filled programmatically, either during construction or on refresh.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal class ColorEditor : ValueEditorBase
    {
        /// <summary>
        /// Boxed System.Windows.Media.Color; the casts in UpdateControls and
        /// property_PropertyChanged assume the property value is of that type.
        /// </summary>
        private object currentValue;
        private StackPanel pnl;

        private StackPanel[] pnlColor;
        private TextBox[] boxColor;
        private Slider[] sldColor;
        
        /// <summary>
        /// Gate checked by SetValue; while it is false, slider changes update only the swatch and
        /// currentValue and never Property.Value.
        /// </summary>
        private bool initialized = false;
        
        private Border sampleRectangle;

        public ColorEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
            currentValue = property.Value;

            // Subscribing here lets changes made elsewhere to the property's value refresh the
            // sliders and boxes.
            property.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(property_PropertyChanged);
            property.ValueError += new EventHandler<ExceptionEventArgs>(property_ValueError);

            // Index 0 is red, 1 is green and 2 is blue, matching the order of the CreateColorPanel
            // calls and the colour built in SetValue.
            pnlColor = new StackPanel[3];
            boxColor = new TextBox[3];
            sldColor = new Slider[3];

            CreateColorPanel(StringResources.ColorStrRed, 0);
            CreateColorPanel(StringResources.ColorStrGreen, 1);
            CreateColorPanel(StringResources.ColorStrBlue, 2);

            sampleRectangle = new Border();
            sampleRectangle.Height = 24;
            sampleRectangle.HorizontalAlignment = HorizontalAlignment.Stretch;
            sampleRectangle.BorderBrush = new SolidColorBrush(Colors.DarkGray);
            sampleRectangle.BorderThickness = new Thickness(1);
            sampleRectangle.CornerRadius = new CornerRadius(3);
            sampleRectangle.Background = new SolidColorBrush(Colors.Blue);
            sampleRectangle.Margin = new Thickness(2);

            // Runs while initialized is still false, so seeding the sliders from the starting
            // value writes nothing back to the property.
            UpdateControls();

            pnl = new StackPanel();
            pnl.Children.Add(sampleRectangle);
            for (int i = 0; i < 3; ++i)
                pnl.Children.Add(pnlColor[i]);

            this.Content = pnl;

            // Set last, so only changes the user makes after construction reach the property.
            initialized = true;
        }

        // Show Controls when focused
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Read-only properties keep their channel rows collapsed and show only the swatch.
            if (Property.CanWrite)
                ShowEditor(Visibility.Visible);
        }

        private void CreateColorPanel(string name, int index)
        {
            StackPanel pnlTmp;
            TextBlock txtTmp;
            TextBox boxTmp;
            Slider sldTmp;

            pnlTmp = new StackPanel();
            pnlTmp.Orientation = Orientation.Horizontal;
            // Rows start collapsed and are revealed by ShowEditor when the editor gets focus.
            pnlTmp.Visibility = Visibility.Collapsed;
            pnlTmp.HorizontalAlignment = HorizontalAlignment.Stretch;

            txtTmp = new TextBlock();
            txtTmp.Text = name;
            txtTmp.Width = 35;
            txtTmp.VerticalAlignment = VerticalAlignment.Center;

            pnlTmp.Children.Add(txtTmp);

            boxTmp = new TextBox();
            boxTmp.TextChanged += new TextChangedEventHandler(box_TextChanged);
            boxTmp.LostFocus += new RoutedEventHandler(box_LostFocus);
            boxTmp.Width = 30;
            boxTmp.Margin = new Thickness(2);

            pnlTmp.Children.Add(boxTmp);

            sldTmp = new Slider();
            sldTmp.Minimum = 0;
            // The 0–255 range lets SetValue cast each slider value straight to a byte.
            sldTmp.Maximum = 255;
            sldTmp.MinWidth = 80;
            sldTmp.Margin = new Thickness(2);
            sldTmp.VerticalAlignment = VerticalAlignment.Center;
            sldTmp.HorizontalAlignment = HorizontalAlignment.Stretch;
            sldTmp.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sld_ValueChanged);
            sldTmp.LostFocus += new RoutedEventHandler(sld_LostFocus);

            pnlTmp.Children.Add(sldTmp);

            pnlColor[index] = pnlTmp;
            boxColor[index] = boxTmp;
            sldColor[index] = sldTmp;
        }

        // Update Values
        private void box_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }
        private void box_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            int value;
            bool result;

            // Non-numeric text that is not empty, such as "1a", is replaced by the current
            // colour's values. Empty text is left alone, so the user can clear the box while
            // typing.
            result = Int32.TryParse(box.Text, out value);

            if (!result)
            {
                if (box.Text.Length > 0)
                    UpdateControls();
                return;
            }

            // Out-of-range numbers such as 300 are ignored: the slider keeps its value, and
            // box_LostFocus later restores the text to that value.
            if (value < 0)
                return;

            if (value > 255)
                return;

            // Finds which channel the box belongs to; the slider is set only if it differs, which
            // ends the box, slider, box echo loop.
            for (int i = 0; i < 3; ++i)
            {
                if (box == boxColor[i])
                {
                    if (sldColor[i].Value != value)
                        sldColor[i].Value = value;

                    break;
                }
            }
        }
        private void sld_LostFocus(object sender, RoutedEventArgs e)
        {
      
        }
        private void sld_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            // A fractional slider position such as 127.6 is shown as 127, the same truncation that
            // the byte cast in SetValue applies.
            string val = ((int)slider.Value).ToString();

            // Called before the box is synchronised, so the colour and swatch are already up to
            // date when the box's TextChanged fires.
            SetValue();

            for (int i = 0; i < 3; ++i)
            {
                if (slider == sldColor[i])
                {
                    if (boxColor[i].Text != val)
                        boxColor[i].Text = val;

                    break;
                }
            }
        }

        private void SetValue()
        {
            // The colour is always opaque and is read from all three sliders, not only the one
            // that moved.
            System.Windows.Media.Color tempColor = System.Windows.Media.Color.FromArgb(255, (byte)sldColor[0].Value, (byte)sldColor[1].Value, (byte)sldColor[2].Value);

            currentValue = tempColor;

            sampleRectangle.Background = new SolidColorBrush(tempColor);

            // Writing Property.Value raises its PropertyChanged; property_PropertyChanged then
            // finds the value equal to currentValue and skips the refresh, so the change does not
            // loop.
            if (initialized)
                Property.Value = currentValue;
        }

        // Update Controls
        private void UpdateControls()
        {
            // The target colour is captured before the sliders move, because each slider change
            // makes SetValue overwrite currentValue with a partly updated colour.
            System.Windows.Media.Color tempColor = (System.Windows.Media.Color)currentValue;
            // The sliders take the colour one at a time, so no mixed colour is written back.
            bool writeBack = initialized;
            initialized = false;

            // After the blue slider is set, currentValue again equals tempColor, since all three
            // sliders now hold its channels.
            sldColor[0].Value = tempColor.R;
            sldColor[1].Value = tempColor.G;
            sldColor[2].Value = tempColor.B;
            initialized = writeBack;

            for (int i = 0; i < 3; ++i)
            {
                // Boxes are filled after the flag is restored; their TextChanged finds the slider
                // already at that value and changes nothing.
                boxColor[i].Text = ((int)sldColor[i].Value).ToString();
            }

            sampleRectangle.Background = new SolidColorBrush(tempColor);

        }

        /// <summary>
        /// Only the channel rows change visibility; the sample swatch always stays visible.
        /// </summary>
        protected override void ShowEditor(Visibility visibility)
        {
            for (int i = 0; i < 3; ++i)
            {
                pnlColor[i].Visibility = visibility;
            }
        }

        private void property_ValueError(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.EventException.Message);
        }
        private void property_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the value itself are handled; notifications for any other property
            // name are ignored.
            if (e.PropertyName == StringResources.P_PROPERTY_VALUE)
            {
                // Refreshes only when the colour really differs, so echoes of this editor's own
                // writes do not reset the controls while the user is editing.
                if ((System.Windows.Media.Color)currentValue != (System.Windows.Media.Color)Property.Value)
                {
                    currentValue = Property.Value;
                    UpdateControls();
                }
            }
        }
    }
}
