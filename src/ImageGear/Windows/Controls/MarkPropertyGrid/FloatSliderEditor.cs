/*
 * Edits a float property through a text box showing two decimals and, when the property is
 * writable, a slider that ShowEditor shows or hides. Text edits and slider moves both write
 * Property.Value. property_PropertyChanged copies the property's value back into currentValue, the
 * slider and the text. currentValue feeds every formatted display, so it must be set before the
 * text box is first filled. Read-only properties get a disabled gray text box and no slider.
 */
namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.ComponentModel;

    internal class FloatSliderEditor : ValueEditorBase
    {
        /// <summary>
        /// Last value read from the property. It is replaced only in the constructor and in
        /// property_PropertyChanged, and CurrentValueToString formats it.
        /// </summary>
        private object currentValue;
        private StackPanel pnl;
        protected TextBox txt;
        protected Slider sld;

        public FloatSliderEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
            currentValue = property.Value;
            property.PropertyChanged += new PropertyChangedEventHandler(property_PropertyChanged);
            property.ValueError += new EventHandler<ExceptionEventArgs>(property_ValueError);
            txt = new TextBox();
            txt.Height = 24;
            txt.MinWidth = 70;
            txt.MaxWidth = 70;
            txt.BorderThickness = new Thickness(0);
            txt.Margin = new Thickness(0);
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.HorizontalAlignment = HorizontalAlignment.Stretch;
            txt.Text = CurrentValueToString();
            txt.TextChanged += new TextChangedEventHandler(txt_TextChanged);
            txt.Foreground = Property.CanWrite ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.Gray);
            txt.Text = CurrentValueToString();
            if (!Property.CanWrite)
            {
                txt.IsEnabled = false;
            }
            pnl = new StackPanel();
            pnl.Orientation = Orientation.Horizontal;
            pnl.HorizontalAlignment = HorizontalAlignment.Stretch;
            pnl.Children.Add(txt);
            pnl.Background = new SolidColorBrush(Colors.Transparent);
            // The slider exists only for writable properties, so sld stays null otherwise and
            // later members check it before use.
            if (Property.CanWrite)
            {
                sld = new Slider();
                sld.Minimum = property.MinValue;
                sld.Maximum = property.MaxValue;
                sld.Visibility = Visibility.Hidden;
                sld.Margin = new Thickness(0);
                sld.VerticalAlignment = VerticalAlignment.Center;
                sld.HorizontalAlignment = HorizontalAlignment.Stretch;
                sld.MinWidth = 70;
                sld.Orientation = Orientation.Horizontal;
                // The handler is attached before Value is set, so the initial assignment can run
                // sld_ValueChanged. Its equality check keeps it from writing the same value back.
                sld.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sld_ValueChanged);
                sld.Value = (float)property.Value;
                pnl.Children.Add(sld);
            }
            Content = pnl;
        }

        void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            float newValue;
            bool parsed = float.TryParse(txt.Text, out newValue);
            // Only a parsed value inside [MinValue, MaxValue] that differs from the current one is
            // stored. Out-of-range text stays visible but is not applied.
            if (parsed && newValue >= Property.MinValue && newValue <= Property.MaxValue && ((float)Property.Value) != newValue)
            {
                Property.Value = newValue;
            }
            // Unparsable text is replaced by the property's value. An empty box is left empty so
            // the user can retype.
            if (!parsed)
            {
                if (txt.Text.Length > 0)
                {
                    txt.Text = Property.Value.ToString();
                }
            }
        }

        void sld_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The text is set first, so its TextChanged handler may store the two-decimal value.
            // The comparison below then stores the unrounded slider value: for example, 0.456
            // shows "0.46" but leaves 0.456.
            txt.Text = ((float)e.NewValue).ToString("F2");
            if (((float)Property.Value) != (float)e.NewValue)
                Property.Value = (float)e.NewValue;
        }

        protected override void ShowEditor(Visibility visibility)
        {
            if (sld != null)
                sld.Visibility = visibility;
            // On hiding, any unapplied or out-of-range text is replaced by the last known value.
            if (visibility != Visibility.Visible)
            {
                txt.Text = CurrentValueToString();
            }
        }

        void property_ValueError(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.EventException.Message);
        }

        void property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StringResources.P_PROPERTY_VALUE)
            {
                currentValue = Property.Value;
                if (sld != null)
                    sld.Value = (float)currentValue;
                txt.Text = CurrentValueToString();
            }
        }

        private string CurrentValueToString()
        {
            double val = 0;
            // Accepts a boxed float or double; for example, 1.5f gives "1.50". Any other type
            // fails the unboxing cast, and a null currentValue fails at GetType.
            if (currentValue.GetType() == typeof(float))
            {
                val = (float)currentValue;
            }
            else
            {
                val = (double)currentValue;
            }
            return val.ToString("F2");
        }
    }
}
