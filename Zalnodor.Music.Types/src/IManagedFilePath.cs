/*
 * Contract for a stored path that exposes its parsed kind, hash ID, volume serial and computer
 * name.
 */
namespace Zalnodor.Music.Types
{
	public interface IManagedFilePath
	{
		string ToString();
		string ManagedPath
		{
			get;
			set;
		}

		ManagedPathKind ManagedPathKind
		{
			get;
		}

		string UniqueID
		{
			get;
		}

		uint VolumeSerial
		{
			get;
		}

		string ComputerName
		{
			get;
		}
	}
}
