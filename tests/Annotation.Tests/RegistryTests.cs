using AnnotationViews;
using ImageGear.ART;
using ImageGear.Windows.Controls;
using Xunit;

namespace Annotation.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void RegistrarRegistersDefaultControllersByMarkTypeName()
        {
            new MarkControllerRegistrar(null);

            Assert.IsType<App.Annotation.Controllers.RectangleMarkController>(ImGearAnnotatorMarkController.GetCustomController("ImGearARTRectangle"));
            Assert.IsType<AnnotationMenus.CurveMarkController>(ImGearAnnotatorMarkController.GetCustomController("ImGearARTCurve"));
        }
    }
}
