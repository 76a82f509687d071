namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Represents data about in progress mark creation in ImGearMarkAnnotator
    /// </summary>
    public class ImGearAnnotatorCreateMarkData
    {
        /// <summary>
        /// Stored as a plain field; the constructor sets it through the property.
        /// </summary>
        bool isDoubleClick;
        object customData;

        /// <summary>
        /// Only created inside this assembly; CustomData starts as null until a controller sets it.
        /// </summary>
        internal ImGearAnnotatorCreateMarkData(bool isDoubleClick)
        {
            this.IsDoubleClick = isDoubleClick;
        }

        /// <summary>
        /// Gets or sets the value indicates whether media is double clicked or not
        /// </summary>
        public bool IsDoubleClick 
        {
            get { return isDoubleClick; }
            set { isDoubleClick = value; }
        }

        /// <summary>
        /// Gets or sets the custom data
        /// </summary>
        public object CustomData
        {
            get { return customData; }
            set { customData = value; }
        }
    }
}
