/*
 * Checks how MeasurementScale turns a resolution and a measurement unit into X and Y scale and
 * length values. It also checks how the unit map and the ruler's property wrapper turn labels into
 * units, and how the text editor takes a dpi from a DIB. Resolution builds the numerator and
 * denominator form that feeds both the scale and the DIB tests.
 */
using System.Linq;
using AnnotationCore;
using AnnotationViews;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Windows.Controls.MarkPropertyGrid;
using Xunit;

namespace Annotation.Tests
{
    public class MeasurementTests
    {
        private static ImGearResolution Resolution(ImGearResolutionUnits units, int xNumerator, int xDenominator, int yNumerator, int yDenominator)
        {
            ImGearResolution resolution = new ImGearResolution();
            resolution.Units = units;
            resolution.XNumerator = xNumerator;
            resolution.XDenominator = xDenominator;
            resolution.YNumerator = yNumerator;
            resolution.YDenominator = yDenominator;
            return resolution;
        }

        /// <summary>
        /// UpdateScale runs after both the unit and the resolution are set, and the four values are
        /// read only afterwards, in the order the expected arrays use.
        /// </summary>
        private static int[] Scale(ImGearARTMeasurementUnit unit, ImGearResolution resolution)
        {
            MeasurementScale scale = new MeasurementScale();
            scale.MeasurementUnit = unit;
            scale.Resolution = resolution;
            scale.UpdateScale();
            return new[] { scale.XScale, scale.YScale, scale.XLength, scale.YLength };
        }

        [Fact]
        public void MeasurementScaleUsesPixelsPerMetre()
        {
            // 300 dpi is 11811 pixels a metre, and an inch is 5000/127 of a metre.
            Assert.Equal(new[] { 5000, 5000, 127 * 11811, 127 * 11811 }, Scale(ImGearARTMeasurementUnit.Inch, Resolution(ImGearResolutionUnits.INCHES, 300, 1, 300, 1)));
            // No resolution counts as 300 dpi.
            Assert.Equal(new[] { 100, 100, 11811, 11811 }, Scale(ImGearARTMeasurementUnit.Centimeter, Resolution(ImGearResolutionUnits.INCHES, 0, 1, 0, 1)));
            // A unitless 2:1 aspect pins Y at 300 dpi and X at 600 dpi.
            Assert.Equal(new[] { 1, 1, 23622, 11811 }, Scale(ImGearARTMeasurementUnit.Meter, Resolution(ImGearResolutionUnits.NO_ABS, 2, 1, 1, 1)));
            // Pixel units give 1 for every value, whatever the resolution.
            Assert.Equal(new[] { 1, 1, 1, 1 }, Scale(ImGearARTMeasurementUnit.Pixel, Resolution(ImGearResolutionUnits.INCHES, 300, 1, 300, 1)));
        }

        [Fact]
        public void UnitMapHoldsEveryUnitOnceAndTheRulerLooksItsLabelUp()
        {
            MeasurementUnitMap map = new MeasurementUnitMap();
            // Labels are the map's keys, and its values name twelve distinct units.
            Assert.Equal(12, map.Values.Distinct().Count());

            ImGearARTRuler ruler = new ImGearARTRuler();
            PropertyWrapperRuler wrapper = (PropertyWrapperRuler)ArtMarkPropertyWrapperFactory.GetWrapper(ruler, null);
            // The wrapper is fetched before the label changes, yet MeasurementUnits follows each
            // new label, so it reads the label when asked.
            ruler.Label = map.First(pair => pair.Value == ImGearARTMeasurementUnit.Centimeter).Key;
            Assert.Same(ImGearARTMeasurementUnit.Centimeter, wrapper.MeasurementUnits);

            ruler.Label = "no such unit";
            // A label missing from the map falls back to Inch.
            Assert.Same(ImGearARTMeasurementUnit.Inch, wrapper.MeasurementUnits);
        }

        [Fact]
        public void DibDpiIsTheRoundedVerticalResolutionInInches()
        {
            // 11811 pixels a metre is 299.99 dpi; the horizontal resolution is not read.
            Assert.Equal(300, TextAnnotationEditor.GetDibDpi(new ImGearDIB(Resolution(ImGearResolutionUnits.METERS, 1, 1, 11811, 1))));
            // A new page's DIB reports 96.
            Assert.Equal(96, TextAnnotationEditor.GetDibDpi(new ImGearPage().DIB));
        }
    }
}
