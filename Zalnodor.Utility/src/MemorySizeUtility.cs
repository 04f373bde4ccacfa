using System;

namespace Zalnodor.Utility
{
	///<summary>
	///Memory aid function group
	///</summary>
	public class MemorySizeUtility
	{
		private static string unitGB = "GB";
		private static string unitMB = "MB";

		///<summary>
		///Set the unit strings used for display.
		///</summary>
		///<param name="gigaByte">Gigabyte unit string</param>
		///<param name="megaByte">Megabyte unit string</param>
		public static void Initialize( string gigaByte, string megaByte )
		{
			// These are static and shared by every caller. A null unit is formatted as nothing.
			unitGB = gigaByte;
			unitMB = megaByte;
		}

		///<summary>
		///Memory is written in binary notation with object capacity size as argument.
		///</summary>
		///<param name="memorySize">Byte figure</param>
		///<returns>Character string</returns>
		public static string ToDisplayString( long memorySize )
		{
			string str = null;

			float fMemorySize = ToMegabytes( memorySize );

			// The thresholds apply to the MB value. From 1000 MB up it shows GB (1000 MB ->
			// 0.98GB), 100-999 is truncated to whole MB, 10-99 shows one decimal and below 10
			// shows two, so 1,572,864 bytes -> 1.50MB.
			if ( fMemorySize >= 1000 )
			{
				float _fDeviceSize = fMemorySize / 1024;
				str = string.Format( "{0:f2}{1}", _fDeviceSize, unitGB );
			}
			else if ( fMemorySize >= 100 )
				str = string.Format( "{0:d}{1}", (int)fMemorySize, unitMB );
			else if ( fMemorySize >= 10 )
				str = string.Format( "{0:f1}{1}", fMemorySize, unitMB );
			else
				str = string.Format( "{0:f2}{1}", fMemorySize, unitMB );

			return str;
		}

		///<summary>
		///Integer to Megabyte convert
		///</summary>
		///<param name="memorySize">Byte figure</param>
		///<returns>Displayed Mbyte</returns>
		public static float ToMegabytes( long memorySize )
		{
			float displayMemorySize = (float)(memorySize / (double)(1024.0 * 1024.0));

			return displayMemorySize;
		}
	}
}
