namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Defines enumerator for mark resizing types
    /// </summary>
    public enum ImGearResizeType
    {
        /// <summary>
        /// Resize in west direction
        /// </summary>
        West,

        /// <summary>
        /// Resize in east direction
        /// </summary>
        East,

        /// <summary>
        /// Resize in north direction
        /// </summary>
        North,

        /// <summary>
        /// Resize in south direction
        /// </summary>
        South,

        /// <summary>
        /// Resize in north-west direction
        /// </summary>
        NorthWest,

        /// <summary>
        /// Resize in south-west direction
        /// </summary>
        SouthWest,

        /// <summary>
        /// Resize in north-east direction
        /// </summary>
        NorthEast,

        /// <summary>
        /// Resize in south-east direction
        /// </summary>
        SouthEast,

        /// <summary>
        /// Resize to one point (both left = top = right = bottom to defined point)
        /// </summary>
        Point,
    }
}
