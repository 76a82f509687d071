// Stand-in for the imaging toolkit: the files import ImageGear.Presentation but use none of its types.
namespace ImageGear.Presentation
{
    internal static class PresentationNamespace
    {
    }
}
