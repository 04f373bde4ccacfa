/*
 * Declares the contract for a music library database: songs and their attribute rows kept per
 * target ID, playlists, watch folders and target devices. It also holds selection state (playlist,
 * search keyword and column, artists, albums, target device and target playlist) alongside a
 * filtered DataView, with change events for the name lists and the view. Most members take a uint
 * target ID, the same kind of value as the TargetDevice property, to say which target's rows a
 * call reads or changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalnodor.Music.Types;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// Extends IDisposable, so each holder of an implementation is responsible for disposing it.
	/// </summary>
	public interface IMasterDatabaseBase : IDisposable
	{
		/// <summary>
		/// Song reads and writes are scoped by targetID; a song is looked up by that target plus
		/// its string song ID.
		/// </summary>
		void UpdateSong(UInt32 targetID, ISongInfo song);
		ISongInfo FindSongByID(UInt32 targetID, string songID);
		/// <summary>
		/// The total is UInt64, so a sum over many file sizes can go past the 32-bit range.
		/// </summary>
		UInt64 GetTotalSongFileSize(UInt32 targetID);

		/// <summary>
		/// 楽曲の属性テーブルを設定
		/// </summary>
		/// <param name="songID"></param>
		/// <param name="attID"></param>
		/// <param name="subID"></param>
		/// <param name="intValues"></param>
		/// <param name="strValues"></param>
		void SetSongAtt(string songID, int attID, int subID, IList<int> intValues, IList<string> strValues);

		/// <summary>
		/// 固定でゼロが返っていて部分楽曲の存在確認に使われているっぽい
		/// </summary>
		/// <param name="songID"></param>
		/// <returns></returns>
		[Obsolete("SOLBETOR2.0では0しか返しません。")]
		UInt32 GetTargetIDFromSong(string songID);

		#region プレイリスト

		/// <summary>
		/// Playlists are addressed by name within a target, and their songs come back as string
		/// IDs.
		/// </summary>
		IList<string> ReadPlaylistSong(UInt32 targetID, string playlistName);
		void AddNewPlaylist(UInt32 targetID, string playlistName);
		void RenamePlaylist(UInt32 targetID, string oldName, string newName);
		void DeletePlaylist(UInt32 targetID, string playlistName);
		void ReplacePlaylistSong(UInt32 targetID, string playlistName, IList<string> songIDs);
		/// <summary>
		/// Unlike the other playlist calls, this one takes Int32 IDs, not song ID strings.
		/// </summary>
		void DeletePlaylistSong(UInt32 targetID, string playlistName, IList<Int32> listSongIDs);
		/// <summary>
		/// Long-running calls take a ProgressDelegate; DeleteSongs, AddPlaylistSongs and
		/// CopyMasterSongsToTarget follow the same pattern.
		/// </summary>
		void DeleteSpecifiedSongWhichIsNotPlaylist(UInt32 targetID, IList<string> songIDs, ProgressDelegate callback);
		void ExportPlaylist(UInt32 targetID, string playlistName, string outputFilename);

		#endregion


		/// <summary>
		/// DBファイルを作る
		/// </summary>
		void CreateDatabase(string path);

		/// <summary>
		/// DBファイルを開く
		/// </summary>
		void OpenDatabase(string path);

		/// <summary>
		/// If the returned object is an AutoOpenCloseTransaction3, disposing it without Commit
		/// rolls the transaction back and releases the lock it was given.
		/// </summary>
		IDbTransaction BeginTrans();

		void CloseDatabase();

		IList<string> ReadWatchFolders();
		void WriteWatchFolders(IList<string> watchFolders);

		/// <summary>
		/// TestAddDevice lets a caller check a device before passing it to AddDevice.
		/// </summary>
		ITargetDictionary ReadDevices();
		// 可能かどうかを調べる。
		bool TestAddDevice(ITargetDevice device);
		void AddDevice(ITargetDevice device);
		void DeleteDevice(ITargetDevice device);
		void UpdateDevice(ITargetDevice device);

		#region public_data Addition...

		/// <summary>
		/// プレイリスト名リストを返す。
		/// </summary>
		IList<string> PlaylistNames
		{
			get;
		}

		/// <summary>
		/// 対象のPlaylistName
		/// </summary>
		string PlaylistName
		{
			get;
			set;
		}

		/// <summary>
		/// 検索妙斬キーワード
		/// </summary>
		string SearchKeyword
		{
			get;
			set;
		}

		/// <summary>
		/// 検索対象カラム
		/// </summary>
		SearchColumn SearchColumn
		{
			get;
			set;
		}

		/// <summary>
		/// Artists and albums each pair a change event, a name list, and a select and get pair of
		/// string arrays.
		/// </summary>
		event EventHandler ChangeArtistNames;

		IList<string> ArtistNames
		{
			get;
		}

		string[] SelectArtists( string[] artistNames );

		string[] GetSelectedArtists();

		event EventHandler ChangeAlbumNames;

		IList<string> AlbumNames
		{
			get;
		}

		string[] SelectAlbums( string[] albumNames );

		string[] GetSelectedAlbums();

		//表示用のビュー
		event EventHandler ChangeFilteredView;

		/// <summary>
		/// Paired with the ChangeFilteredView event declared just above.
		/// </summary>
		DataView FilteredView
		{
			get;
		}

		/// <summary>
		/// Device set exposed as a property, next to ReadDevices which returns the same dictionary
		/// type.
		/// </summary>
		ITargetDictionary TargetDevices
		{
			get;
		}

		/// <summary>
		/// 対象のデバイスID
		/// </summary>
		uint TargetDevice
		{
			get;
			set;
		}


		event EventHandler ChangeTargetPlaylistNames;

		/// <summary>
		/// ターゲットデバイスのプレイリスト名の一覧を返す。
		/// </summary>
		IList<string> TargetPlaylistNames
		{
			get;
		}

		/// <summary>
		/// ターゲットデバイスのプレイリスト名。
		/// </summary>
		string TargetPlaylistName
		{
			get;
			set;
		}

		/// <summary>
		/// 検索対象テーブルから楽曲が入っているかを調べる。
		/// </summary>
		bool IsTargetSelected { get; }

		#endregion


		/// <summary>
		/// ターゲットのテーブルをコピー
		/// </summary>
		DataTable CopySongTable(UInt32 targetID);

		/// <summary>
		/// プレイリストのソング属性テーブルを入手
		/// </summary>
		/// <param name="targetID"></param>
		/// <returns></returns>
		DataTable CopyPlaylistSongTable(UInt32 targetID);


		void RaiseAddSongEvent();

		/// <summary>
		/// マスターDBの楽曲の属性テーブル
		/// </summary>
		/// <returns></returns>
		DataTable GetSongAttTable();

		/// <summary>
		/// 同期をとる
		/// </summary>
		/// <param name="dbUSB"></param>
		/// <param name="dev"></param>
		/// <param name="progressCallback"></param>
		/// <param name="problemCallback"></param>
		/// <returns></returns>
		bool SyncToTarget(IUSBDatabase2 dbUSB, ITargetDevice dev, ProgressDelegate progressCallback, FileSyncCallback problemCallback);


		/// <summary>
		/// アトミック操作を行う鍵
		/// </summary>
		/// <returns></returns>
		IDisposable Lock();

		/// <summary>
		/// Try してロックを返却
		/// </summary>
		/// <returns></returns>
		IDisposable TryLock();

		/// <summary>
		/// 楽曲削除
		/// </summary>
		/// <param name="targetID"></param>
		/// <param name="songIDs"></param>
		/// <param name="callback"></param>
		bool DeleteSongs(UInt32 targetID, IList<string> songIDs, ProgressDelegate callback);

		/// <summary>
		/// Songs go from fromTargetID into the named playlist on toTargetID; the bool result is the
		/// call's outcome.
		/// </summary>
		bool AddPlaylistSongs(UInt32 toTargetID, string playlistName, UInt32 fromTargetID, IList<string> songIDs, ProgressDelegate callback);
		bool CopyMasterSongsToTarget(UInt32 targetID, IList<string> songIDs, ProgressDelegate callback);

		/// <summary>
		/// ファイル情報MAP
		/// </summary>
		IDictionary<string, DateTime> GetFileDateTimeDictionary(FinderCallback callback);

		/// <summary>
		/// アップデート
		/// </summary>
		/// <param name="targetID"></param>
		/// <param name="songIDs"></param>
		/// <param name="mask"></param>
		/// <param name="info"></param>
		void UpdateSongs(uint targetID, IList<string> songIDs, UpdateSongsMask mask, ISongInfo info);

		/// <summary>
		/// 楽曲追加
		/// </summary>
		/// <param name="targetID"></param>
		/// <param name="song"></param>
		/// <param name="callback"></param>
		/// <returns></returns>
		string AddSong_NoEvent(UInt32 targetID, ISongInfo song, OverWriteConfirmDelegate callback);

		#region 楽曲解析結果関連
		/// <summary>
		/// A playlist has both a name and a string ID within a target; these two calls map one to
		/// the other.
		/// </summary>
		string GetPlaylistID(uint targetID, string playlistName);
		string GetPlaylistName(uint targetID, string playlistID);
		/// <summary>
		/// Each of these calls returns a string-to-string dictionary for a single target.
		/// </summary>
		Dictionary<string, string> GetAllTTrackNames(uint targetId);
		Dictionary<string, string> GetAllArtistNames(uint targetId);
		Dictionary<string, string> GetAllAlbumNames(uint targetId);
		Dictionary<string, string> GetAllGenreNames(uint targetId);
		Dictionary<string, string> GetAllPlaylistNames(uint targetId);
		int GetTotalSongCount(uint targetID);
		/// <summary>
		/// Has the same shape as SetSongAtt, but rows are keyed by target and playlist ID instead
		/// of song ID.
		/// </summary>
		void SetPlaylistAtt(uint targetID, string playlistID, int attID, int subID, IList<int> intValues, IList<string> strValues);
		DataTable GetPlaylistAttTable();
		PlaylistAttTableInfo GetPlaylistTableInfo(uint target, string playlistID, int attID, int attSubID);
		void Vacuum();
		/// <summary>
		/// Takes its target, playlist, artists and albums as arguments, the same inputs the
		/// selection properties hold.
		/// </summary>
		DataView CreateCustomFilteredView(uint targetID, string playlistName, string[] artistNames, string[] albumNames);
		void RefreshView();
		void CopyPlaylist(uint toTarget, uint fromTarget, string playlistName);
		#endregion

	}
}
