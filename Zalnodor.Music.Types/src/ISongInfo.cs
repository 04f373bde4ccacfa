/*
 * Contract for one song record: database ID, file location and size, audio format details, tag
 * text, rating, protection flag, picture and extra attributes. It extends ICloneable and
 * IDisposable, so an implementation can own resources such as decoded pictures and should be
 * disposed.
 */
using System;

namespace Zalnodor.Music.Types
{
	public interface ISongInfo : ICloneable, IDisposable
	{

		#region DB Index
		/// <summary>
		/// SongInfo keeps this null for a record that has no ID yet, and its setter trims the
		/// value.
		/// </summary>
		string SONG_ID { get; set; }
		#endregion

		#region FileInfo
		string FILE_NAME { get; set; }
		IManagedFilePath FILE_DIR { get; set; }
		int FILE_SIZE { get; set; }
		DateTime FILE_DATE { get; set; }
		#endregion

		#region Content Info
		string FILE_EXT { get; set; }
		int SAMPLE_RATE { get; set; }
		int SAMPLE_BIT { get; set; }
		int SAMPLE_CH { get; set; }
		int DURATION { get; set; }
		string ENC_TYPE { get; set; }
		bool IS_VBR { get; set; }
		int BIT_RATE { get; set; }
		#endregion

		#region Tag Info
		string SONG_NAME { get; set; }
		int ALBUM_TRACK { get; set; }
		string ALBUM_NAME { get; set; }
		string ARTIST_NAME { get; set; }
		string GENRE_NAME { get; set; }
		string YEAR { get; set; }
		string PUBLISHER { get; set; }
		string AUTHOR_NAME { get; set; }
		string COMPOSER_NAME { get; set; }
		string CONDUCTOR_NAME { get; set; }
		string WRITER_NAME { get; set; }
		string DESCRIPTION { get; set; }

		bool IS_PROTECTED { get; set; }
		int USER_RATING { get; set; }
		IPictureContents PICT_ID { get; set; }
		#endregion

		ISongAttributes SONGATT { get; set; }

		//追加 ver1.1
		string ALBUM_ARTIST_NAME { get; set; }
	}
}
