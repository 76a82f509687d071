namespace ImageGear.Windows.Controls 
{
    /// <summary>
    /// Represents the method that handles the mark creating event.
    /// </summary>
    public delegate void ImGearMarkCreatingEventHandler(object sender, ImGearMarkCreatingEventArgs e);
}
