/*
 * Drop-down editor for boolean properties, offering true then false as its only two choices.
 */
using System.ComponentModel.Design;
using System.Windows.Controls;
using System.Windows;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal class BooleanValueEditor : ComboBoxEditorBase
    {
        public BooleanValueEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property){}

        public override void InitializeCombo()
        {
            LoadItems(new object[] { true, false });
        }
    }
}
