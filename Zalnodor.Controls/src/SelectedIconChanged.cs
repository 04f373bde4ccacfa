namespace Zalnodor.Controls
{
	/// <summary>
	/// Event handler for changing top icon.
	/// </summary>
	/// <remarks>
	/// Add All Songs, or Add List.
	/// </remarks>
	public delegate void SelectedIconChangedEventHandler(object sender, SelectedIconChangedEventArgs selectChange);
}
