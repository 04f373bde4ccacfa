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
	}
}
