/*
 * Plain value records: a player model with CD and USB disable flags, and a target's extended
 * feature flags, song totals, free space and last sync result.
 */
using System;

using Zalnodor.Music.Types;

namespace Zalnodor.Music.Types
{
	public struct SOLBETORModel
	{
		public string ModelName;
		public string ModelType;
		public bool DisableCD;
		public bool DisableUSB;

		/// <summary>
		/// Both disable flags start false.
		/// </summary>
		public SOLBETORModel( string modelName, string modelType)
		{
			this.ModelName = modelName;
			this.ModelType = modelType;
			this.DisableCD = false;
			this.DisableUSB = false;
		}
	}

	public struct TargetExtendInfo
	{
		/// <summary>
		/// Values meant for Sync_Stat; nothing here checks that a stored status is one of them.
		/// </summary>
		public const int SYNC_UNKNOWN = 0;
		public const int SYNC_NONE = 1;
		public const int SYNC_COMPLETE = 2;
		public const int SYNC_CANCEL = 3;

		public string ModelName;
		public string ModelType;
		public bool EnableAlbumArt;
		public bool EnableNormalize;
		public bool EnableSabiIntroScan;
		public bool EnableM3UPlaylist;
		public bool EnableVoiceIndex;
		public bool EnableVoiceIndexTrack;
		public bool EnableWithoutThe;
		public int TotalSongCount;
		public ulong TotalSongFileSize;
		public ulong AvailableAreaSize;
		public int Sync_Stat;
		public string Sync_AppVersion;
		public DateTime Sync_DateTime;
		public bool EnableUpdateTag;

		public void Sync_Store(Version version, int stat)
		{
			// Records status, application version text and the current local time together; a null
			// version throws after Sync_Stat is already set but before the time is updated.
			Sync_Stat = stat;
			Sync_AppVersion = version.ToString();
			Sync_DateTime = DateTime.Now;
		}
	}
}
