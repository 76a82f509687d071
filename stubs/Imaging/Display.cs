// Stand-in for the imaging toolkit: the page display and its zoom.
using ImageGear.ART;
using ImageGear.Core;

namespace ImageGear.Display
{
    public interface IImGearScrollableView
    {
    }

    public interface IImGearPageDisplay
    {
        ImGearARTPage ARTPage { get; }
        IImGearOrientation Orientation { get; }
        ImGearPage Page { get; }
    }

    public class ImGearZoomInfo
    {
        public ImGearZoomInfo()
            : this(1.0, 1.0)
        {
        }

        public ImGearZoomInfo(double horizontal, double vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public double Horizontal { get; set; }
        public double Vertical { get; set; }
    }

    /// <summary>
    /// Shows a page and its marks at a zoom. In the real toolkit this is a renderer; the stand-in
    /// draws nothing and only converts coordinates.
    /// </summary>
    public class ImGearPresentationPageDisplay : IImGearPageDisplay
    {
        public ImGearPresentationPageDisplay(ImGearPage page)
        {
            Page = page;
            ARTPage = new ImGearARTPage();
            Orientation = new ImGearOrientation(ImGearOrientationModes.TOP_LEFT);
            ZoomInfo = new ImGearZoomInfo();
        }

        public ImGearARTPage ARTPage { get; set; }
        public ImGearPage Page { get; set; }
        public IImGearOrientation Orientation { get; set; }
        public ImGearZoomInfo ZoomInfo { get; set; }

        /// <summary>
        /// Converts the points in place: image to device multiplies by the zoom, device to image
        /// divides by it.
        /// </summary>
        public void ConvertCoordinates(IImGearScrollableView view, ImGearCoordConvModes mode, ImGearDoublePoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                if (mode == ImGearCoordConvModes.IMAGE_TO_DEVICE)
                {
                    points[i] = new ImGearDoublePoint(points[i].X * ZoomInfo.Horizontal, points[i].Y * ZoomInfo.Vertical);
                }
                else
                {
                    points[i] = new ImGearDoublePoint(points[i].X / ZoomInfo.Horizontal, points[i].Y / ZoomInfo.Vertical);
                }
            }
        }
    }
}
