/*
 * Shows a property's string value in a read-only text box next to a browse button. The button
 * writes a name picked in a file dialog to the property. The text is refreshed only from the
 * property's change event, and a failing setter is only reported in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Shows a file name with a browse button, shown while the editor is selected, that picks a
    /// new file.
    /// </summary>
    internal class FileNameEditor : ValueEditorBase
    {
        private DockPanel pnl;
        private TextBox txt;
        private Button btn;

        public FileNameEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
            property.PropertyChanged += new PropertyChangedEventHandler(property_PropertyChanged);
            property.ValueError += new EventHandler<ExceptionEventArgs>(property_ValueError);
            btn = new Button();
            btn.Content = "...";
            btn.Width = 24;
            // Starts collapsed; only ShowEditor makes it visible, and only for a writable
            // property.
            btn.Visibility = Visibility.Collapsed;
            btn.Click += new RoutedEventHandler(btn_Click);
            // The button is docked right and added first, so the text box, added last, fills the
            // remaining width.
            DockPanel.SetDock(btn, Dock.Right);
            txt = new TextBox();
            txt.Height = 24;
            txt.IsReadOnly = true;
            txt.BorderThickness = new Thickness(0);
            txt.Margin = new Thickness(0);
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.Text = (string)property.Value;
            pnl = new DockPanel();
            pnl.Children.Add(btn);
            pnl.Children.Add(txt);
            Content = pnl;
        }

        void btn_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            // Only an explicit true (OK) writes; Cancel leaves the property unchanged. The box
            // updates through property_PropertyChanged.
            if (dialog.ShowDialog() == true)
                Property.Value = dialog.FileName;
        }

        protected override void ShowEditor(Visibility visibility)
        {
            if (Property.CanWrite)
                btn.Visibility = visibility;
        }

        /// <summary>
        /// Nothing needs restoring here: the box is only written after a successful change, so it
        /// still shows the old name.
        /// </summary>
        void property_ValueError(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(e.EventException.Message);
        }

        void property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StringResources.P_PROPERTY_VALUE)
                txt.Text = (string)Property.Value;
        }
    }
}
