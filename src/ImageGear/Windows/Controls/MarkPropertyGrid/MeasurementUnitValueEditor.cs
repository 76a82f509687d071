/*
 * Fills the inherited combo box with each measurement unit from a new MeasurementUnitMap, in the
 * order of its Values, so the user picks one of those units.
 */
namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal class MeasurementUnitValueEditor : ComboBoxEditorBase
    {
        public MeasurementUnitValueEditor(PropertyGridLabel label, PropertyItem property)
            : base(label, property)
        {
        }

        public override void InitializeCombo()
        {
            var unitMap = new AnnotationViews.MeasurementUnitMap();
            foreach (ImageGear.ART.ImGearARTMeasurementUnit value in unitMap.Values)
            {
                cbo.Items.Add(value);
            }
        }
    }
}
