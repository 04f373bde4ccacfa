namespace Zalnodor.Controls
{
	using System;

	/// <summary>
	/// Event handler for favorite star selected.
	/// </summary>
	public delegate void SelectedStarChangedEventHandler(object sender, EventArgs e);
}
