namespace Zalnodor.Controls
{
	using System;

	/// <summary>
	/// Value wich indicate action User change climaxTime value.
	/// </summary>
	public enum ClimaxTimeChangedAction
	{
		/// <summary>
		/// Action No Action.
		/// </summary>
		NoAction,
		/// <summary>
		/// Action start.
		/// </summary>
		Start,
		/// <summary>
		/// Action end.
		/// </summary>
		End,
		/// <summary>
		/// Action changing.
		/// </summary>
		Changing,
		/// <summary>
		/// Action MouseDown.
		/// </summary>
		MouseDown,
		/// <summary>
		/// The mouse was released without changing the value.
		/// </summary>
		ArrowMouseHoveredUp,

		// Names the main window acts on.
		/// <summary>
		/// The mouse was released after changing the value (action end).
		/// </summary>
		ArrowMouseUp = End,
		/// <summary>
		/// The value is being changed (action changing).
		/// </summary>
		ArrowMouseHovered = Changing,
		/// <summary>
		/// The mouse was pressed on the band's edge (action MouseDown).
		/// </summary>
		ArrowOutSide = MouseDown,
	}
}
