/*
 * Contract for a window that edits one mark at a given point.
 */
using ImageGear.ART;
using System.Windows;

namespace ImageGear.Windows.Controls
{
	public interface IImGearMarkEditorWindow
	{
		void Show(ImGearARTMark mark, Point position);
	}
}
