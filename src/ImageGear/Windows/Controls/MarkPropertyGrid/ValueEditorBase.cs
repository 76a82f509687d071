/*
 * Serves as the base for a property grid's value editors. It pairs a label with a PropertyItem,
 * names both after the property and shows the label in grey for read-only properties. When the
 * selection changes, it recolors the label and shows or hides the derived editor through
 * ShowEditor. Clicking the label moves focus to the editor.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal abstract class ValueEditorBase : ContentControl, IPropertyValueEditor
    {
        private bool _isSelected;

        private PropertyGridLabel _label;

        private PropertyItem _propertyItem;

        /// <summary>
        /// This constructor leaves Label and Property null, and OnGotFocus guards against the null
        /// label.
        /// </summary>
        protected ValueEditorBase() { }

        public ValueEditorBase(PropertyGridLabel label, PropertyItem property)
        {
            this.Label = label;
            this.Label.Name = "_" + property.Name;
            // Marking the press as handled stops it from going further up the tree. The release
            // then gives focus to this editor.
            this.Label.MouseLeftButtonDown += new MouseButtonEventHandler(Label_MouseLeftButtonDown);
            this.Label.MouseLeftButtonUp += new MouseButtonEventHandler(Label_MouseLeftButtonUp);
            // Read-only properties start grey. IsSelected restores the same grey when the editor
            // is deselected.
            if (!property.CanWrite)
                Label.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Gray);
            Name = "_" + property.Name;
            Property = property;
            this.BorderThickness = new System.Windows.Thickness(0);
            this.Margin = new System.Windows.Thickness(0);
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Without a label the focus event is not passed to the base class.
            if (Label == null)
                return;
            base.OnGotFocus(e);
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Focus();
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Returning early on an unchanged value avoids repainting the label and calling
                // ShowEditor again.
                if (_isSelected == value)
                    return;

                // The assignment inside the condition stores the new value and then branches on
                // it. On deselection the label goes back to black or grey according to CanWrite.
                // On selection it turns brown.
                if (!(_isSelected = value))
                {
                    Label.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    if (Property.CanWrite)
                        Label.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    else
                        Label.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Gray);
                    ShowEditor(Visibility.Collapsed);
                }
                else
                {
                    Label.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    Label.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Brown);
                    ShowEditor(Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Derived editors implement this to show or collapse their own editing control as the
        /// selection changes.
        /// </summary>
        protected abstract void ShowEditor(Visibility visibility);

        public PropertyGridLabel Label
        {
            get { return _label; }
            private set { _label = value; }
        }

        public PropertyItem Property
        {
            get { return _propertyItem; }
            private set { _propertyItem = value; }
        }

    }
}
