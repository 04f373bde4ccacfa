using System;

namespace Zalnodor.Utility
{
	/// <summary>
	/// The shell's CD burning object (ICDBurn): is there a recorder, and write the staging area to disc.
	/// </summary>
	public interface ICDBurn
	{
		bool HasRecordableDrive { get; }

		void Burn( IntPtr hwnd );
	}
}
