namespace Zalnodor.Music.File
{
	/// <summary> Combined from Event codes</summary>
	public class EventCode
	{
		/// <summary>
		/// Values are compared against the event code a media callback reports, so each must stay
		/// equal to the player's own numbering.
		/// </summary>
		public const int EC_COMPLETE					= 0x01;
		public const int EC_USERABORT					= 0x02;
		public const int EC_ERRORABORT					= 0x03;

		// Windows layer events
		public const int EC_PAUSED						= 0x0E;
		public const int EC_STREAM_CONTROL_STARTED		= 0x1B;
		public const int EC_STREAM_CONTROL_STOPPED		= 0x1A;
		public const int EC_WMT_INDEX_EVENT				= 0x251;

	}   // End of class EventCode
}   // End of namespace Zalnodor.Music.File
