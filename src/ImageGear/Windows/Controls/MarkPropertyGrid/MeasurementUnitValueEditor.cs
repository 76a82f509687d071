namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Lists every measurement unit in the map's Values.
    /// </summary>
    internal class MeasurementUnitValueEditor : ComboBoxEditorBase
    {
        public MeasurementUnitValueEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
        }

        public override void InitializeCombo()
        {
            var enumValues = new AnnotationViews.MeasurementUnitMap();
            // Each value must be an ImGearARTMeasurementUnit, or the foreach cast throws.
            foreach (ImageGear.ART.ImGearARTMeasurementUnit value in enumValues.Values)
            {
                cbo.Items.Add(value);
            }
        }
    }
}
