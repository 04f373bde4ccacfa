using System;
using System.Globalization;

namespace Zalnodor.Utility
{
	///<summary>
	///Display strings for music file information (duration, sampling rate, bit rate, registered date)
	///</summary>
	public class MusicFileInfoUtility
	{
		private static string unitKHz = "kHz";
		private static string unitKbps = "kbps";

		///<summary>
		///Set the unit strings used for display.
		///</summary>
		///<param name="kHz">Kilohertz unit string</param>
		///<param name="kbps">Kilobits per second unit string</param>
		public static void Initialize( string kHz, string kbps )
		{
			unitKHz = kHz;
			unitKbps = kbps;
		}

		///<summary>
		///Seconds (as the database keeps them) to "m:ss", or "h:mm:ss" from one hour up.
		///</summary>
		public static string ToDurationDisplayString( int durationSec )
		{
			TimeSpan ts = TimeSpan.FromSeconds( durationSec );
			if ( ts.TotalHours >= 1 )
				return string.Format( "{0}:{1:d2}:{2:d2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds );
			return string.Format( "{0}:{1:d2}", ts.Minutes, ts.Seconds );
		}

		///<summary>
		///Hertz to kilohertz, e.g. 44100 -> "44.1kHz".
		///</summary>
		public static string ToSamplingRateDisplayString( int samplingRate )
		{
			return string.Format( "{0}{1}", samplingRate / 1000.0, unitKHz );
		}

		///<summary>
		///Bits per second to kilobits per second, e.g. 128000 -> "128kbps".
		///</summary>
		public static string ToBitrateDisplayString( int bitrate )
		{
			return string.Format( "{0}{1}", bitrate / 1000, unitKbps );
		}

		///<summary>
		///A database timestamp (UTC, "yyyy-MM-dd HH:mm:ss") as local date and time; other text is returned as it is.
		///</summary>
		public static string ToDateTimeDiplayString( string dateTime )
		{
			DateTime dt;
			if ( !DateTime.TryParseExact( dateTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
				DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dt ) )
				return dateTime;
			return dt.ToLocalTime().ToString( "g" );
		}
	}
}
