namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Plain UI strings of the mark editor.
    /// </summary>
    internal static class StringResources
    {
        internal const string TypeName_Editor = " Editor";
        internal const string ColorStrRed = "Red";
        internal const string ColorStrGreen = "Green";
        internal const string ColorStrBlue = "Blue";

        /// <summary>
        /// The property name PropertyItem raises when its value changes.
        /// </summary>
        internal const string P_PROPERTY_VALUE = "Value";
    }
}
