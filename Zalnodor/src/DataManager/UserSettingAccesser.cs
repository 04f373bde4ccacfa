/*
 * Loads the user settings from an XML file when constructed and falls back to defaults when the
 * file is absent or unreadable. Properties read and write the in-memory SettingData. Only
 * SaveFileSettingInfo, SaveBackgroundAnalysisSetting and Save write to disk, so plain setters take
 * effect on disk only after a later Save. The folder-watching flag is kept in application Settings
 * instead, and Save persists both stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Zalnodor.Music.Types;
using Zalnodor.Properties;
using Zalnodor.Win32;

namespace Zalnodor.DataManager
{
	/// <summary>
	/// ユーザー設定（表示項目、ソート、音量、ウィンドウ位置、ファイル種別、転送設定、バックグラウンド解析設定）の読み書き。
	/// ユーザーのアプリケーションデータフォルダのファイルに保存し、次回起動時に読み込む。
	/// </summary>
	public class UserSettingAccesser
	{
		/// <summary>
		/// ファイルに保存する設定値
		/// </summary>
		public class SettingData
		{
			/// <summary>
			/// This stays null after construction only if the file lacks it; the constructor then
			/// replaces it with the defaults.
			/// </summary>
			public List<DisplayItemInfo> Items;
			public string SortedColumnName = "";
			public int SortedOrder = 0;
			public int Volume = 50;
			public WINDOWPLACEMENT LastWinPos;
			public UserSettingEnableFileType FileSetting = new UserSettingEnableFileType();
			public int SameNameSetting = (int)TrnasSettingSameName.LatestOverwrite;
			public int NotTransferSetting = (int)TrnasSettingNotTrnas.Continue;
			/// <summary>
			/// Each field initializer is the value used when the file has no element for that
			/// field.
			/// </summary>
			public int BackgroundAnalysisSetting = Zalnodor.Music.COM.BackgroundAnalysisSettings.Normal;
		}

		private SettingData _data;

		public UserSettingAccesser()
		{
			_data = null;
			if (File.Exists(SettingFilePath))
			{
				// Only deserialization failures, which XmlSerializer reports as
				// InvalidOperationException, fall back to defaults. I/O errors from opening the
				// file propagate to the caller.
				try
				{
					using (FileStream stream = new FileStream(SettingFilePath, FileMode.Open, FileAccess.Read))
					{
						_data = (SettingData)new XmlSerializer(typeof(SettingData)).Deserialize(stream);
					}
				}
				catch (InvalidOperationException)
				{
					// 壊れた設定ファイルは既定値で置き換える
				}
			}
			// _data is still null here when the file was missing or could not be deserialized.
			if (_data == null)
			{
				_data = new SettingData();
			}
			// A file that stored no display items still gets the full default column list.
			if (_data.Items == null || _data.Items.Count == 0)
			{
				_data.Items = CreateDefaultItems();
			}
		}

		/// <summary>
		/// 設定ファイルのパス
		/// </summary>
		public static string SettingFilePath
		{
			get
			{
				// The file sits in a fixed subfolder of the roaming application-data folder, so
				// each user has their own settings.
				return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zalnodor_Corporation"), "usersetting.xml");
			}
		}

		/// <summary>
		/// 表示項目の既定値（曲名＋オプションで選べる20項目）
		/// </summary>
		private static List<DisplayItemInfo> CreateDefaultItems()
		{
			// The list has 21 items, and the order of the calls sets each item's position.
			List<DisplayItemInfo> items = new List<DisplayItemInfo>();
			AddItem(items, DisplayItemId.Title, "SONG_NAME", Resources.String_FileListColumn_SongName, true, 200);
			AddItem(items, DisplayItemId.ArtistName, "ARTIST_NAME", Resources.String_FileListColumn_ArtistName, true, 150);
			AddItem(items, DisplayItemId.AlbumName, "ALBUM_NAME", Resources.String_FileListColumn_AlbumName, true, 150);
			AddItem(items, DisplayItemId.GenreName, "GENRE_NAME", Resources.String_FileListColumn_GenreName, true, 100);
			AddItem(items, DisplayItemId.TrackNumber, "ALBUM_TRACK", Resources.String_FileListColumn_TrackNumber, false, 60);
			AddItem(items, DisplayItemId.Year, "YEAR", Resources.String_FileListColumn_Year, false, 60);
			AddItem(items, DisplayItemId.Publisher, "PUBLISHER", Resources.String_FileListColumn_Publisher, false, 100);
			AddItem(items, DisplayItemId.Comment, "DESCRIPTION", Resources.String_FileListColumn_Comment, false, 100);
			AddItem(items, DisplayItemId.Duration, "DURATION", Resources.String_FileListColumn_Duration, true, 70);
			AddItem(items, DisplayItemId.Composer, "COMPOSER_NAME", Resources.String_FileListColumn_Composer, false, 100);
			AddItem(items, DisplayItemId.SongWriter, "WRITER_NAME", Resources.String_FileListColumn_SongWriter, false, 100);
			AddItem(items, DisplayItemId.Bitrate, "BIT_RATE", Resources.String_FileListColumn_Bitrate, false, 70);
			AddItem(items, DisplayItemId.EncodeType, "ENC_TYPE", Resources.String_FileListColumn_EncodeType, false, 70);
			AddItem(items, DisplayItemId.Rating, "USER_RATING", Resources.String_FileListColumn_UserRating, true, 90);
			AddItem(items, DisplayItemId.SamplingRate, "SAMPLE_RATE", Resources.String_FileListColumn_SamplingRate, false, 70);
			AddItem(items, DisplayItemId.RegisterdDay, "CREATED", Resources.String_FileListColumn_ResisteredDay, false, 120);
			AddItem(items, DisplayItemId.CreatedDay, "FILE_CREATE_DATE", Resources.String_FileListColumn_CreatedDay, false, 120);
			AddItem(items, DisplayItemId.FileName, "FILE_NAME", Resources.String_FileListColumn_FileName, false, 150);
			AddItem(items, DisplayItemId.FilePath, "IMPORT_FOLDER", Resources.String_FileListColumn_FilePath, false, 200);
			AddItem(items, DisplayItemId.FileSize, "FILE_SIZE", Resources.String_FileListColumn_FileSize, false, 80);
			AddItem(items, DisplayItemId.AnalyzeStatus, "ANALYZE_STATUS_IMAGE", Resources.String_FileListColumn_AnalizeStatus, true, 60);
			return items;
		}

		private static void AddItem(List<DisplayItemInfo> items, DisplayItemId id, string columnName, string headerText, bool visible, int width)
		{
			DisplayItemInfo info = new DisplayItemInfo();
			info.itemId = id;
			info.columnName = columnName;
			info.columnHeaderText = headerText;
			info.visible = visible;
			info.width = width;
			// The position equals the list index at insertion, for example Title 0, ArtistName 1
			// and AnalyzeStatus 20.
			info.position = items.Count;
			items.Add(info);
		}

		/// <summary>
		/// 全表示項目
		/// </summary>
		public List<DisplayItemInfo> Items
		{
			get { return _data.Items; }
			// Assigning a list does not save it; call Save to persist the change.
			set { _data.Items = value; }
		}

		/// <summary>
		/// 表示する項目
		/// </summary>
		public List<DisplayItemInfo> SelectedItems
		{
			// FindAll returns a new list in stored order, so adding or removing entries here does
			// not change Items.
			get { return _data.Items.FindAll(delegate(DisplayItemInfo info) { return info.visible; }); }
		}

		public string SortedColumnName
		{
			get { return _data.SortedColumnName; }
			set { _data.SortedColumnName = value; }
		}

		public int SortedOrder
		{
			get { return _data.SortedOrder; }
			set { _data.SortedOrder = value; }
		}

		public int Volume
		{
			get { return _data.Volume; }
			set { _data.Volume = value; }
		}

		public WINDOWPLACEMENT LastWinPos
		{
			get { return _data.LastWinPos; }
			set { _data.LastWinPos = value; }
		}

		/// <summary>
		/// 同名ファイルの転送設定（TrnasSettingSameName）
		/// </summary>
		public int SameNameSetting
		{
			get { return _data.SameNameSetting; }
			set { _data.SameNameSetting = value; }
		}

		/// <summary>
		/// 転送できないファイルの設定（TrnasSettingNotTrnas）
		/// </summary>
		public int NotTransferSetting
		{
			get { return _data.NotTransferSetting; }
			set { _data.NotTransferSetting = value; }
		}

		/// <summary>
		/// 起動時のフォルダ監視（アプリケーション設定に保存）
		/// </summary>
		public bool EnableStartupFolderWatching
		{
			// This value bypasses SettingData and the XML file; Save persists it through
			// Settings.Default.
			get { return Settings.Default.EnableStartupFolderWatching; }
			set { Settings.Default.EnableStartupFolderWatching = value; }
		}

		public UserSettingEnableFileType LoadFileSettingInfo()
		{
			return _data.FileSetting;
		}

		public void SaveFileSettingInfo(UserSettingEnableFileType info)
		{
			_data.FileSetting = info;
			// Unlike the property setters, this writes the whole settings file at once.
			Save();
		}

		/// <summary>
		/// 取り込むファイル種別のマスク
		/// </summary>
		public FileMask LoadFileSettingFileMask()
		{
			// Each enabled type ORs in its flag. For example, MP3 and M4A enabled give MP3 | M4A,
			// and nothing enabled gives None.
			FileMask mask = FileMask.None;
			if (_data.FileSetting.EnableMP3) mask |= FileMask.MP3;
			if (_data.FileSetting.EnableWMA) mask |= FileMask.WMA;
			if (_data.FileSetting.EnableWAV) mask |= FileMask.WAV;
			if (_data.FileSetting.EnabelM4A) mask |= FileMask.M4A;
			return mask;
		}

		public int LoadBackgroundAnalysisSetting()
		{
			return _data.BackgroundAnalysisSetting;
		}

		public void SaveBackgroundAnalysisSetting(int setting)
		{
			_data.BackgroundAnalysisSetting = setting;
			Save();
		}

		/// <summary>
		/// 設定をファイルに保存する
		/// </summary>
		public void Save()
		{
			// Creating the folder is needed on the first save; it does nothing when the folder
			// exists.
			Directory.CreateDirectory(Path.GetDirectoryName(SettingFilePath));
			// FileMode.Create truncates an existing file, so the new XML fully replaces the old
			// content.
			using (FileStream stream = new FileStream(SettingFilePath, FileMode.Create, FileAccess.Write))
			{
				new XmlSerializer(typeof(SettingData)).Serialize(stream, _data);
			}
			// The application Settings are saved here too, so one Save call persists both stores.
			Settings.Default.Save();
		}
	}
}
