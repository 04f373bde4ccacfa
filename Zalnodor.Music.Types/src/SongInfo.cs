/*
 * Holds one song's metadata: file name, folder and size, audio format, tag text, rating, pictures,
 * database ID and attribute list. Most values live in the _info record, and the constructor fills
 * every string there with "" so the trimming getters never meet null. Text properties trim on both
 * set and get, so values read back never carry outer spaces. Decoded pictures belong to the
 * object: Clone copies them and Dispose releases them, which is why the type is disposable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class SongInfo : ISongInfo, System.ICloneable, IDisposable
	{
		#region Fields
		/// <summary>
		/// Backing record for every property except SONGATT and ALBUM_ARTIST_NAME; the constructor
		/// and Clone write its fields directly, bypassing the trimming setters.
		/// </summary>
		private SONGINFO _info;
		private bool _disposed;
		/// <summary>
		/// Never replaced: the SONGATT setter refills this same list, so a reference taken earlier
		/// from SONGATT sees the new contents.
		/// </summary>
		private SongAttributes _att = new SongAttributes();
		private string _album_artist = "";
		#endregion
		#region Public Access Property
		#region FileInfo
		public string FILE_NAME
		{
			get { return _info.FILE_NAME.Trim(); }
			// Example: setting "  a.mp3 " stores "a.mp3". Setting null throws
			// NullReferenceException from Trim, as every trimming setter here does.
			set { _info.FILE_NAME = value.Trim(); }
		}

		public IManagedFilePath FILE_DIR
		{
			get { return _info.FILE_DIR; }
			set { _info.FILE_DIR = value; }
		}

		public int FILE_SIZE
		{
			get { return _info.FILE_SIZE; }
			set { _info.FILE_SIZE = value; }
		}

		public DateTime FILE_DATE
		{
			get { return _info.FILE_DATE; }
			set { _info.FILE_DATE = value; }
		}
		#endregion

		#region Content Info
		public string FILE_EXT
		{
			get { return _info.FILE_EXT.Trim(); }
			set { _info.FILE_EXT = value.Trim(); }
		}

		public int SAMPLE_RATE
		{
			get { return _info.SAMPLE_RATE; }
			set { _info.SAMPLE_RATE = value; }
		}

		public int SAMPLE_BIT
		{
			get { return _info.SAMPLE_BIT; }
			set { _info.SAMPLE_BIT = value; }
		}

		public int SAMPLE_CH
		{
			get { return _info.SAMPLE_CH; }
			set { _info.SAMPLE_CH = value; }
		}

		public int DURATION
		{
			get { return _info.DURATION; }
			set { _info.DURATION = value; }
		}

		public string ENC_TYPE
		{
			get { return _info.ENC_TYPE.Trim(); }
			set { _info.ENC_TYPE = value.Trim(); }
		}

		public bool IS_VBR
		{
			get { return _info.IS_VBR; }
			set { _info.IS_VBR = value; }
		}

		public int BIT_RATE
		{
			get { return _info.BIT_RATE; }
			set { _info.BIT_RATE = value; }
		}
		#endregion

		#region Tag Info
		public string SONG_NAME
		{
			get { return _info.SONG_NAME.Trim(); }
			set { _info.SONG_NAME = value.Trim(); }
		}

		public int ALBUM_TRACK
		{
			get { return _info.ALBUM_TRACK; }
			set { _info.ALBUM_TRACK = value; }
		}

		public string ALBUM_NAME
		{
			get { return _info.ALBUM_NAME.Trim(); }
			set { _info.ALBUM_NAME = value.Trim(); }
		}

		public string ARTIST_NAME
		{
			get { return _info.ARTIST_NAME.Trim(); }
			set { _info.ARTIST_NAME = value.Trim(); }
		}

		public string GENRE_NAME
		{
			get { return _info.GENRE_NAME.Trim(); }
			set { _info.GENRE_NAME = value.Trim(); }
		}

		public string YEAR
		{
			get { return _info.YEAR.Trim(); }
			set { _info.YEAR = value.Trim(); }
		}

		public string PUBLISHER
		{
			get { return _info.PUBLISHER.Trim(); }
			set { _info.PUBLISHER = value.Trim(); }
		}

		public string AUTHOR_NAME
		{
			get { return _info.AUTHOR_NAME.Trim(); }
			set { _info.AUTHOR_NAME = value.Trim(); }
		}

		public string COMPOSER_NAME
		{
			get { return _info.COMPOSER_NAME.Trim(); }
			set { _info.COMPOSER_NAME = value.Trim(); }
		}

		public string CONDUCTOR_NAME
		{
			get { return _info.CONDUCTOR_NAME.Trim(); }
			set { _info.CONDUCTOR_NAME = value.Trim(); }
		}

		public string WRITER_NAME
		{
			get { return _info.WRITER_NAME.Trim(); }
			set { _info.WRITER_NAME = value.Trim(); }
		}

		public string DESCRIPTION
		{
			get { return _info.DESCRIPTION.Trim(); }
			set { _info.DESCRIPTION = value.Trim(); }
		}

		/// <summary>
		/// Copy Protection
		/// </summary>
		public bool IS_PROTECTED
		{
			get { return _info.IS_PROTECTED; }
			set { _info.IS_PROTECTED = value; }
		}

		public int USER_RATING
		{
			get { return _info.USER_RATING; }
			set { _info.USER_RATING = value; }
		}

		public IList<Bitmap> PICTURE
		{
			// Returns the live list rather than a copy; bitmaps added through it are released by
			// Dispose and copied by Clone.
			get { return _info.PICTURE; }
		}
		#endregion

		#region DB Index
		public string SONG_ID
		{
			// The getter allows null because a new SongInfo has no ID, but the setter calls Trim
			// and so cannot set it back to null.
			get { return _info.SONG_ID == null ? null : _info.SONG_ID.Trim(); }
			set { _info.SONG_ID = value.Trim(); }
		}

		public IPictureContents PICT_ID
		{
			get { return _info.PICT_ID; }
			set { _info.PICT_ID = value; }
		}
		#endregion
		#endregion

		public ISongAttributes SONGATT
		{
			get { return _att; }
			set
			{
				// Clears, then copies each element with a cast to SongAttribute, so the list is
				// new but the attribute objects are shared with the source; an element of any
				// other type throws InvalidCastException. Assigning an object's own SONGATT back
				// to it leaves it empty, since the list is cleared before the loop reads it.
				_att.Clear();
				foreach (SongAttribute a in value)
				{
					_att.Add(a);
				}
			}
		}

		/// <summary>
		/// Strings and value fields are copied through _info directly, so raw values pass unchanged
		/// past the trimming setters; FILE_DIR and PICT_ID refer to the same objects as in the
		/// source, while PICTURE gets copies of its bitmaps.
		/// </summary>
		public object Clone()
		{
			SongInfo retValue = new SongInfo();

			retValue._info.FILE_NAME = this._info.FILE_NAME;
			retValue._info.FILE_DIR = this._info.FILE_DIR;
			retValue._info.FILE_EXT = this._info.FILE_EXT;
			retValue._info.ENC_TYPE = this._info.ENC_TYPE;
			retValue._info.SONG_NAME = this._info.SONG_NAME;
			retValue._info.ALBUM_NAME = this._info.ALBUM_NAME;
			retValue._info.ARTIST_NAME = this._info.ARTIST_NAME;
			retValue._info.GENRE_NAME = this._info.GENRE_NAME;
			retValue._info.YEAR = this._info.YEAR;
			retValue._info.PUBLISHER = this._info.PUBLISHER;
			retValue._info.AUTHOR_NAME = this._info.AUTHOR_NAME;
			retValue._info.COMPOSER_NAME = this._info.COMPOSER_NAME;
			retValue._info.CONDUCTOR_NAME = this._info.CONDUCTOR_NAME;
			retValue._info.WRITER_NAME = this._info.WRITER_NAME;
			retValue._info.DESCRIPTION = this._info.DESCRIPTION;
			retValue._info.FILE_SIZE = this._info.FILE_SIZE;
			retValue._info.SAMPLE_RATE = this._info.SAMPLE_RATE;
			retValue._info.SAMPLE_BIT = this._info.SAMPLE_BIT;
			retValue._info.SAMPLE_CH = this._info.SAMPLE_CH;
			retValue._info.DURATION = this._info.DURATION;
			retValue._info.BIT_RATE = this._info.BIT_RATE;
			retValue._info.ALBUM_TRACK = this._info.ALBUM_TRACK;
			retValue._info.USER_RATING = this._info.USER_RATING;
			retValue._info.IS_VBR = this._info.IS_VBR;
			retValue._info.IS_PROTECTED = this._info.IS_PROTECTED;
			retValue._info.FILE_DATE = this._info.FILE_DATE;
			// Each bitmap is copied, since Dispose disposes the bitmaps in the list.
			foreach (Bitmap bmp in this._info.PICTURE)
			{
				retValue._info.PICTURE.Add(new Bitmap(bmp));
			}
			retValue._info.PICT_ID = this._info.PICT_ID;
			// The ID is copied too, so the clone refers to the same database record as the source.
			retValue._info.SONG_ID = this._info.SONG_ID;
			// Goes through the SONGATT setter, so the clone gets its own list holding the same
			// attribute objects.
			retValue.SONGATT = this.SONGATT;

			retValue.ALBUM_ARTIST_NAME = this.ALBUM_ARTIST_NAME;

			return retValue;
		}

		public SongInfo()
		{
			_info.FILE_NAME = "";
			// FILE_DIR starts as an empty ManagedFilePath of kind Empty, FILE_DATE at tick 0,
			// PICTURE as an empty list and PICT_ID as null.
			_info.FILE_DIR = new ManagedFilePath();
			_info.FILE_EXT = "";
			_info.ENC_TYPE = "";
			_info.SONG_NAME = "";
			_info.ALBUM_NAME = "";
			_info.ARTIST_NAME = "";
			_info.GENRE_NAME = "";
			_info.YEAR = "";
			_info.PUBLISHER = "";
			_info.AUTHOR_NAME = "";
			_info.COMPOSER_NAME = "";
			_info.CONDUCTOR_NAME = "";
			_info.WRITER_NAME = "";
			_info.DESCRIPTION = "";
			_info.FILE_SIZE = 0;
			_info.SAMPLE_RATE = 0;
			_info.SAMPLE_BIT = 0;
			_info.SAMPLE_CH = 0;
			_info.DURATION = 0;
			_info.BIT_RATE = 0;
			_info.ALBUM_TRACK = 0;
			_info.USER_RATING = 0;
			_info.IS_VBR = false;
			_info.IS_PROTECTED = false;
			_info.FILE_DATE = new DateTime(0);
			_info.PICTURE = new List<Bitmap>();
			_info.PICT_ID = null;
			_info.SONG_ID = null;    //新規の場合には Null
		}

		//	追加ver1.1
		public string ALBUM_ARTIST_NAME
		{
			// Unlike the other text properties, this one is neither trimmed nor kept in _info, and
			// null is stored as given; Clone copies it through this property.
			get { return _album_artist; }
			set { _album_artist = value; }
		}

		#region IDisposable
		public void Dispose()
		{
			if (!_disposed)
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path does any work: it drops the picture-contents reference and
			// disposes and removes every decoded bitmap, leaving PICTURE an empty list. The
			// finalizer's false path touches nothing, so undisposed bitmaps are left to their own
			// finalizers.
			if (disposing)
			{
				if (_info.PICT_ID != null)
				{
					_info.PICT_ID = null;
				}

				foreach (Bitmap bmp in _info.PICTURE)
				{
					bmp.Dispose();
				}
				_info.PICTURE.Clear();
			}
		}

		~SongInfo()
		{
			Dispose(false);
		}
		#endregion
	}
}
