/*
 * Tests the property-grid layer over annotation marks. Wrappers from ArtMarkPropertyWrapperFactory
 * store border, pin and callout edits while the matching part is hidden, and apply them to the
 * mark once it is shown. PropertyItem writes values through a reflected wrapper property, raising
 * PropertyChanged on success and ValueError when the setter throws.
 */
using System;
using System.ComponentModel;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Windows.Controls.MarkPropertyGrid;
using Xunit;

namespace Annotation.Tests
{
    public class PropertyGridTests
    {
        [Fact]
        public void TextWrapperKeepsBorderPinAndCalloutEditsWhileHidden()
        {
            ImGearARTText text = new ImGearARTText();
            PropertyWrapperText wrapper = (PropertyWrapperText)ArtMarkPropertyWrapperFactory.GetWrapper(text, null);

            wrapper.BorderWidth = 5;
            wrapper.PinAlignment = ArtMarkPropertyWrapper.ReadableImGearARTPinAlignment.RIGHT_TOP;
            wrapper.CalloutType = ImGearARTCalloutType.Arrow;
            wrapper.CalloutBorderWidth = 3;
            // No edit creates a part, so the text mark keeps a null border, pin and callout while
            // their visible flags are off.
            Assert.Null(text.Border);
            Assert.Null(text.Pin);
            Assert.Null(text.Callout);

            // Turning each flag on builds the part from the stored edits, including the callout
            // line's width.
            wrapper.BorderVisible = true;
            wrapper.PinVisibility = true;
            wrapper.CalloutVisible = true;
            wrapper.CalloutBorderVisible = true;
            Assert.Equal(5, text.Border.Width);
            Assert.Equal(ImGearARTPinAlignment.RIGHT_TOP, text.Pin.Alignment);
            Assert.Equal(ImGearARTCalloutType.Arrow, text.Callout.Type);
            Assert.Equal(3, text.Callout.Line.Width);

            // Hiding the border and showing it again brings back the last edits.
            wrapper.BorderVisible = false;
            wrapper.BorderWidth = 7;
            // While the border is hidden, an edit changes only the wrapper's stored value.
            Assert.Null(text.Border);
            wrapper.BorderVisible = true;
            Assert.Equal(7, text.Border.Width);
        }

        [Fact]
        public void RectangleWrapperStartsFromTheMarksOwnBorder()
        {
            ImGearARTRectangle rectangle = new ImGearARTRectangle();
            rectangle.Border = new ImGearARTBorder(new ImGearRGBQuad(1, 2, 3), 4, ImGearARTPenStyle.Dot);
            PropertyWrapperRectangle wrapper = (PropertyWrapperRectangle)ArtMarkPropertyWrapperFactory.GetWrapper(rectangle, null);

            // The wrapper reads the mark's existing border, so it starts visible and copies that
            // border's values.
            Assert.True(wrapper.BorderVisible);
            wrapper.BorderVisible = false;
            wrapper.BorderWidth = 9;
            wrapper.BorderVisible = true;

            Assert.Equal(9, rectangle.Border.Width);
            // Only the width was edited, so the dot style taken from the original border survives
            // the hide and show.
            Assert.Equal(ImGearARTPenStyle.Dot, rectangle.Border.Style);
        }

        [Fact]
        public void PropertyItemWritesThroughAndReportsAThrowingSetter()
        {
            ImGearARTText text = new ImGearARTText();
            PropertyWrapperText wrapper = (PropertyWrapperText)ArtMarkPropertyWrapperFactory.GetWrapper(text, null);
            // The item wraps the Opacity property found by reflection, starting from the wrapper's
            // current value.
            PropertyItem opacity = new PropertyItem(wrapper, wrapper.Opacity, typeof(PropertyWrapperText).GetProperty("Opacity"), false);
            string changed = null;
            opacity.PropertyChanged += (sender, e) => changed = e.PropertyName;

            opacity.Value = 100;

            Assert.Equal(100, text.Opacity);
            // PropertyChanged names the item's own Value property, not the wrapped Opacity.
            Assert.Equal("Value", changed);
            // Display name, category, the 0 to 255 range as doubles and writability are all read
            // back from the item.
            Assert.Equal(new object[] { "Opacity", "General", 0.0, 255.0, true }, new object[] { opacity.DisplayName, opacity.Category, opacity.MinValue, opacity.MaxValue, opacity.CanWrite });

            // A text mark of the Text type has no file name to set.
            PropertyItem fileName = new PropertyItem(wrapper, "--", typeof(PropertyWrapperText).GetProperty("FileName"), false);
            // The FileName setter throws NotImplementedException for this mark, and the item
            // reports it through ValueError instead of passing it to the caller.
            Exception error = null;
            fileName.ValueError += (sender, e) => error = e.EventException;
            // Any PropertyChanged here fails the test, so a failed set must not raise one.
            fileName.PropertyChanged += (sender, e) => Assert.Fail("no change expected");

            fileName.Value = "a.txt";

            Assert.IsType<NotImplementedException>(error);
            // After the failure the item keeps its initial "--", and the mark's text is left
            // unchanged.
            Assert.Equal("--", fileName.Value);
            Assert.Equal("", text.Text);
        }
    }
}
