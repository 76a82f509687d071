using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Edits a property by picking one of a list of values. By default the list is the values of
    /// the property's enum type; subclasses fill it through InitializeCombo.
    /// </summary>
    internal class ComboBoxEditorBase : ValueEditorBase
    {
        protected ComboBox cbo;

        public ComboBoxEditorBase(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
            property.PropertyChanged += new PropertyChangedEventHandler(property_PropertyChanged);
            property.ValueError += new EventHandler<ExceptionEventArgs>(property_ValueError);
            cbo = new ComboBox();
            cbo.Height = 24;
            cbo.Margin = new Thickness(0);
            cbo.VerticalAlignment = VerticalAlignment.Center;
            cbo.HorizontalAlignment = HorizontalAlignment.Stretch;
            cbo.IsEnabled = Property.CanWrite;
            InitializeCombo();
            cbo.SelectedItem = property.Value;
            // Hooked after the first selection, so building the editor does not write back to the
            // property.
            cbo.SelectionChanged += new SelectionChangedEventHandler(cbo_SelectionChanged);
            Content = cbo;
        }

        public virtual void InitializeCombo()
        {
            Array values = Enum.GetValues(Property.PropertyInfo.PropertyType);
            object[] items = new object[values.Length];
            values.CopyTo(items, 0);
            LoadItems(items);
        }

        protected void LoadItems(object[] items)
        {
            foreach (object item in items)
                cbo.Items.Add(item);
        }

        protected override void ShowEditor(Visibility visibility)
        {
            // Leaving edit mode closes a list left open.
            if (visibility != Visibility.Visible)
                cbo.IsDropDownOpen = false;
        }

        void cbo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbo.SelectedItem != null && !object.Equals(cbo.SelectedItem, Property.Value))
                Property.Value = cbo.SelectedItem;
        }

        void property_ValueError(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.EventException.Message);
            // The property kept its value, so the list shows it again.
            cbo.SelectedItem = Property.Value;
        }

        void property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StringResources.P_PROPERTY_VALUE)
            {
                if (!object.Equals(cbo.SelectedItem, Property.Value))
                    cbo.SelectedItem = Property.Value;
            }
        }
    }
}
