/*
 * Content control used as a property label. Its alignment, margin, cursor, border and Consolas
 * font are applied in the Loaded handler rather than the constructor, so they overwrite any of
 * those values set on it before loading.
 */
namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    internal class PropertyGridLabel : ContentControl
    {
        public PropertyGridLabel()
        {
            Loaded += PropertyGridLabel_Loaded;
        }

        private void PropertyGridLabel_Loaded(object sender, RoutedEventArgs e)
        {
            HorizontalAlignment = HorizontalAlignment.Stretch;
            IsEnabled = true;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
            Cursor = Cursors.Arrow;
            // Indents the content five units on the left only.
            Margin = new Thickness(5, 0, 0, 0);
            BorderThickness = new Thickness(0);
            FontFamily = new FontFamily("Consolas");
        }
    }
}
