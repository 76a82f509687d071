using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Edits a string property in a text box. The text is written to the property when it is
    /// committed: when the box loses focus or Enter is pressed.
    /// </summary>
    internal class StringValueEditor : ValueEditorBase
    {
        private TextBox txt;

        public StringValueEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
            property.PropertyChanged += new PropertyChangedEventHandler(property_PropertyChanged);
            property.ValueError += new EventHandler<ExceptionEventArgs>(property_ValueError);
            txt = new TextBox();
            txt.Height = 24;
            txt.IsReadOnly = !property.CanWrite;
            txt.BorderThickness = new Thickness(0);
            txt.Margin = new Thickness(0);
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.Text = (string)property.Value;
            txt.LostFocus += new RoutedEventHandler(txt_LostFocus);
            txt.KeyDown += new KeyEventHandler(txt_KeyDown);
            Content = txt;
        }

        protected override void ShowEditor(Visibility visibility)
        {
        }

        void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            Commit();
        }

        void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Commit();
        }

        private void Commit()
        {
            if (Property.CanWrite && txt.Text != (string)Property.Value)
                Property.Value = txt.Text;
        }

        void property_ValueError(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.EventException.Message);
            // The property kept its value, so the box shows it again.
            txt.Text = (string)Property.Value;
        }

        void property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StringResources.P_PROPERTY_VALUE)
                txt.Text = (string)Property.Value;
        }
    }
}
