using System;

namespace Zalnodor.Music.File
{
	/// <summary> Combined from WMT_STATUS values</summary>
	public class WMT_STATUS
	{
		/// <summary> An error occurred (either the client or the server must return this status).</summary>
		public const int WMT_ERROR					= 0x00;

		/// <summary> The file was opened in the buffer.</summary>
		public const int WMT_OPENED					= 0x01;

		/// <summary> Buffering started.</summary>
		public const int WMT_BUFFERING_START		= 0x02;

		/// <summary> Buffering finished.</summary>
		public const int WMT_BUFFERING_STOP			= 0x03;

		/// <summary> End of file reached.</summary>
		public const int WMT_EOF					= 0x04;

		/// <summary> End of file reached.</summary>
		public const int WMT_END_OF_FILE			= 0x04;

		/// <summary> End of segment reached.</summary>
		public const int WMT_END_OF_SEGMENT			= 0x05;

		/// <summary> End of ASX section reached.</summary>
		public const int WMT_END_OF_STREAMING		= 0x06;

		/// <summary> Locating.</summary>
		public const int WMT_LOCATING				= 0x07;

		/// <summary> Connecting.</summary>
		public const int WMT_CONNECTING				= 0x08;

		/// <summary> Rights not available for a protected stream.</summary>
		public const int WMT_NO_RIGHTS				= 0x09;

		/// <summary> Codec required to play this stream was not found.</summary>
		public const int WMT_MISSING_CODEC			= 0x0a;

		/// <summary> Playback started.</summary>
		public const int WMT_STARTED				= 0x0b;

		/// <summary> Playback stopped.</summary>
		public const int WMT_STOPPED				= 0x0c;

		/// <summary> File closed.</summary>
		public const int WMT_CLOSED					= 0x0d;

		/// <summary> Stream is striding for thinning.</summary>
		public const int WMT_STRIDING				= 0x0e;

		/// <summary> Periodic timer with default 1 second period</summary>
		public const int WMT_TIMER					= 0x0f;

		/// <summary> Index being generated for stream: current time lparam</summary>
		public const int WMT_INDEX_PROGRESS			= 0x10;

		/// <summary> SaveAs has been requested.</summary>
		public const int WMT_SAVEAS_START			= 0x11;

		/// <summary> SaveAs has stopped.</summary>
		public const int WMT_SAVEAS_STOP			= 0x12;

		/// <summary> Stream type (live? broadcast?) or flags (protected? trusted?) have changed.</summary>
		public const int WMT_NEW_SOURCEFLAGS		= 0x13;

		/// <summary>New stream metadata is now available.</summary>
		public const int WMT_NEW_METADATA			= 0x14;

		/// <summary> Sent at beginning of WMA backup or restore process.</summary>
		public const int WMT_BACKUPRESTORE_BEGIN	= 0x15;

		/// <summary> Source switch in, out or toggled.</summary>
		public const int WMT_SOURCE_SWITCH			= 0x16;

		/// <summary> Acquiring a license for the stream</summary>
		public const int WMT_ACQUIRE_LICENSE		= 0x17;

		/// <summary>
		/// Values from here on follow one another in steps of one, so any added or moved constant
		/// must keep the sequence matching the player's status numbering.
		/// </summary>
		public const int WMT_INDIVIDUALIZE			= 0x18;

		public const int WMT_NEEDS_INDIVIDUALIZATION	= 0x19;

		/// <summary>
		/// WMT_NO_RIGHTS_EX is a separate status from WMT_NO_RIGHTS (0x09), so a handler looking
		/// for rights problems may need to check both.
		/// </summary>
		public const int WMT_NO_RIGHTS_EX			= 0x1a;

		public const int WMT_BACKUPRESTORE_END	= 0x1b;

		public const int WMT_BACKUPRESTORE_CONNECTING	= 0x1c;

		public const int WMT_BACKUPRESTORE_DISCONNECTING	= 0x1d;

		/// <summary> Error + corresponding URL</summary>
		public const int WMT_ERROR_WITHURL			= 0x1e;

		/// <summary> Rights not sufficient for a protected stream.</summary>
		public const int WMT_RESTRICTED_LICENSE		= 0x1f;

		/// <summary>
		/// WMT_CLIENT_CONNECT and WMT_CLIENT_DISCONNECT each have an _EX counterpart with a
		/// different value (0x25 and 0x26), so handlers must test for each value separately.
		/// </summary>
		public const int WMT_CLIENT_CONNECT			= 0x20;

		public const int WMT_CLIENT_DISCONNECT		= 0x21;

		public const int WMT_NATIVE_OUTPUT_PROPS_CHANGED	= 0x22;

		public const int WMT_RECONNECT_START		= 0x23;

		public const int WMT_RECONNECT_END			= 0x24;

		public const int WMT_CLIENT_CONNECT_EX		= 0x25;

		public const int WMT_CLIENT_DISCONNECT_EX	= 0x26;

		public const int WMT_SET_FEC_SPAN			= 0x27;

		/// <summary>
		/// WMT_PREROLL_READY and WMT_PREROLL_COMPLETE have distinct values, so they cannot be
		/// handled as one status.
		/// </summary>
		public const int WMT_PREROLL_READY			= 0x28;

		public const int WMT_PREROLL_COMPLETE		= 0x29;

		public const int WMT_CLIENT_PROPERTIES		= 0x2a;

		/// <summary>
		/// Hex digits switch to upper case from here on, which does not change the values.
		/// </summary>
		public const int WMT_LICENSEURL_SIGNATURE_STATE	= 0x2B;

		public const int WMT_INIT_PLAYLIST_BURN = 0x2C;

		public const int WMT_TRANSCRYPTOR_INIT	= 0x2D;

		/// <summary>This notification is for transcryption seek operations</summary>
		public const int WMT_TRANSCRYPTOR_SEEKED		= 0x2E;

		public const int WMT_TRANSCRYPTOR_READ			= 0x2F;

		public const int WMT_TRANSCRYPTOR_CLOSED		= 0x30;

		public const int WMT_PROXIMITY_RESULT			= 0x31;

		public const int WMT_PROXIMITY_COMPLETED		= 0x32;

		/// <summary>
		/// This is the highest value defined here; a reported status above 0x33 matches none of
		/// these constants.
		/// </summary>
		public const int WMT_CONTENT_ENABLER			= 0x33;
	}   // End of class WMT_STATUS
}   // End of namespace Zalnodor.Music.File
