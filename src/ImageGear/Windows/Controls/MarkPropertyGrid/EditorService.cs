using System;
using System.Windows.Media;
using ImageGear.ART;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Picks the grid editor for a property: the one its [Editor] names, else one by value type.
    /// </summary>
    internal static class EditorService
    {
        /// <summary>
        /// Returns null for a type without an editor; such a property gets no row.
        /// </summary>
        public static ValueEditorBase GetEditor(PropertyItem item, PropertyGridLabel label)
        {
            var editorAttribute = PropertyItem.GetAttribute<EditorAttribute>(item.PropertyInfo);
            if (editorAttribute != null)
                return (ValueEditorBase)Activator.CreateInstance(Type.GetType(editorAttribute.TypeName, true), label, item);

            Type type = item.PropertyInfo.PropertyType;

            if (type == typeof(bool))
                return new BooleanValueEditor(label, item);
            if (type == typeof(Color))
                return new ColorEditor(label, item);
            if (type == typeof(int))
                return new NumericSliderEditor(label, item);
            if (type == typeof(float) || type == typeof(double))
                return new FloatSliderEditor(label, item);
            if (type == typeof(ImGearARTMeasurementUnit))
                return new MeasurementUnitValueEditor(label, item);
            if (type.IsEnum)
                return new ComboBoxEditorBase(label, item);
            if (type == typeof(string))
                return new StringValueEditor(label, item);

            return null;
        }
    }
}
