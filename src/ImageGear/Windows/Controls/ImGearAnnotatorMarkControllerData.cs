using System.Windows.Input;
using ImageGear.Core;
using ImageGear.Display;

namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Represents a data specific for annotation controller
    /// </summary>
    public class ImGearAnnotatorMarkControllerData
    {
        /// <summary>
        /// Specified the Scroll view
        /// </summary>
        public IImGearScrollableView View { get; set; }
        /// <summary>
        /// Specifies the display object to get page-specific coordinates from
        /// </summary>
        public IImGearPageDisplay Display { get; set; }
        /// <summary>
        /// Resize type applied to the mark
        /// </summary>
        public ImGearResizeType ResizeType { get; set; }
        /// <summary>
        /// Specifies the id of the point (if the markage consists of several points)
        /// </summary>
        public int PointId { get; set; }
        /// <summary>
        /// Specifies the precision for the point specified by PointId
        /// </summary>
        public double ClickPrecision { get; set; }
        /// <summary>
        /// Specified the custom cursor for the mark
        /// </summary>
        public Cursor Cursor { get; set; }
        /// <summary>
        /// Specifies the initial rectangle measurement of the mark(normally when resizing).
        /// </summary>
        public ImGearRectangle InitialMarkRectangle { get; set; }
        /// <summary>
        /// Specifies the opposite point from the PointId (preferable of the mark - for maintaining aspect ratio) 
        /// </summary>
        public ImGearPoint InitialOppositePoint { get; set; }
        /// <summary>
        /// Specifies whether the shift key is pressed (for depth resizing)
        /// </summary>
        public bool IsHoldingShift { get; set; }
        /// <summary>
        /// Specifies whether the control key is pressed (for maintaining aspect ratio)
        /// </summary>
        public bool IsHoldingCtrl { get; set; }
        /// <summary>
        /// Provides a storage place for data required by the ART controllers
        /// </summary>
        public object CustomData { get; set; }
    }
}
