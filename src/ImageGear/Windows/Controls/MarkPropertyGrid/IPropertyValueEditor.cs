using System.Windows;
using System.Windows.Controls;

namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    /// <summary>
    /// Contract for an editor that shows one property in the mark property grid, with an optional
    /// label.
    /// </summary>
    interface IPropertyValueEditor
    {
        /// <summary>
        /// Gets editor label, if any.
        /// </summary>
        PropertyGridLabel Label { get; }

        /// <summary>
        /// Gets the associated PropertyItem.
        /// </summary>
        PropertyItem Property { get; }
	}
}
