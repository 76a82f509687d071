/*
 * Edits an integer property through a text box and a slider that ShowEditor reveals only for
 * writable properties. Text edits and slider moves write Property.Value, and
 * property_PropertyChanged pushes the property's value back into currentValue, the slider and the
 * text. Values are shown with the default ToString, not with fixed decimals.
 */
namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.ComponentModel;

    /// <summary>
    /// Integer counterpart of FloatSliderEditor. The slider is always created here, but shown only
    /// for a writable property.
    /// </summary>
    internal class NumericSliderEditor : ValueEditorBase
    {
        /// <summary>
        /// Last value read from the property, refreshed only by property_PropertyChanged.
        /// ShowEditor reads Property.Value directly instead.
        /// </summary>
        private object currentValue;
        private StackPanel pnl;
        protected TextBox txt;
        protected Slider sld;

        public NumericSliderEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
            currentValue = property.Value;
            property.PropertyChanged += new PropertyChangedEventHandler(property_PropertyChanged);
            property.ValueError += new EventHandler<ExceptionEventArgs>(property_ValueError);
            txt = new TextBox();
            txt.Height = 24;
            txt.MinWidth = 40;
            txt.BorderThickness = new Thickness(0);
            txt.Margin = new Thickness(0);
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.HorizontalAlignment = HorizontalAlignment.Stretch;
            txt.Text = currentValue.ToString();
            txt.TextChanged += new TextChangedEventHandler(txt_TextChanged);
            txt.Foreground = Property.CanWrite ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.Gray);
            txt.Text = currentValue.ToString();
            if (!Property.CanWrite)
            {
                txt.IsEnabled = false;
            }
            pnl = new StackPanel();
            pnl.Orientation = Orientation.Horizontal;
            pnl.HorizontalAlignment = HorizontalAlignment.Stretch;
            pnl.Children.Add(txt);
            pnl.Background = new SolidColorBrush(Colors.Transparent);
            // Created even for read-only properties, so property_PropertyChanged can set sld.Value
            // without a null check.
            sld = new Slider();
            sld.Minimum = property.MinValue;
            sld.Maximum = property.MaxValue;
            sld.Visibility = Visibility.Hidden;
            sld.Margin = new Thickness(0);
            sld.VerticalAlignment = VerticalAlignment.Center;
            sld.HorizontalAlignment = HorizontalAlignment.Stretch;
            sld.MinWidth = 70;
            sld.Orientation = Orientation.Horizontal;
            // Hooked before the initial Value assignment, which may run sld_ValueChanged; its
            // equality test prevents a redundant write. The unboxing cast expects property.Value
            // to hold an int.
            sld.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sld_ValueChanged);
            sld.Value = (int)property.Value;
            pnl.Children.Add(sld);
            Content = pnl;
        }

        void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            int newValue;
            bool parsed = Int32.TryParse(txt.Text, out newValue);
            // Stores only parsed values within [MinValue, MaxValue] that differ from the current
            // one. For example, "12.5" fails Int32.TryParse and is reset below.
            if (parsed && newValue >= Property.MinValue && newValue <= Property.MaxValue && (((int)Property.Value) != newValue))
            {
                Property.Value = newValue;
            }
            if (!parsed)
            {
                // Empty text is left alone so the field can be cleared while typing.
                if (txt.Text.Length > 0)
                {
                    txt.Text = Property.Value.ToString();
                }
            }
        }

        void sld_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The (int) cast truncates the slider's double toward zero, so 3.7 becomes 3 both in
            // the text and in the stored value.
            txt.Text = ((int)e.NewValue).ToString();
            if (((int)Property.Value) != (int)e.NewValue)
                Property.Value = (int)e.NewValue;
        }

        protected override void ShowEditor(Visibility visibility)
        {
            // Read-only properties keep the slider hidden whatever visibility is requested.
            if (Property.CanWrite)
                sld.Visibility = visibility;
            if (visibility != Visibility.Visible)
            {
                // Hiding discards unapplied text by redisplaying the property's current value.
                txt.Text = Property.Value.ToString();
            }
        }

        /// <summary>
        /// Reports a failed value assignment in a modal message box with the exception's message.
        /// </summary>
        void property_ValueError(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.EventException.Message);
        }

        void property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StringResources.P_PROPERTY_VALUE)
            {
                currentValue = Property.Value;
                sld.Value = (int)currentValue;
                txt.Text = currentValue.ToString();
            }
        }
    }
}
