using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;

namespace Zalnodor.Music.Database {
	/// <summary>
	///MasterDatabaseのProxyクラスです。 MasterDatabaseへの呼び出し前あとに任意の処理を行います。
	///</summary>
	public abstract class MasterDBProxy : IMasterDatabase2 {

		/// <summary>
		/// 実インスタンス
		/// </summary>
		protected readonly IMasterDatabase2 _impl;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="impl">実インスタンス</param>
		public MasterDBProxy(IMasterDatabase2 impl) {
			// Every member below forwards to this instance, so the proxy only adds behaviour where
			// a subclass overrides a virtual member and does its own work before or after the base
			// call. The reference is not checked here; a null impl shows up as a
			// NullReferenceException on the first forwarded call, not at construction.
			_impl = impl;
		}


		#region ■IMasterDatabaseメソッドEX仕様

		#region 音源情報・Ｔトラックの操作


		/// <summary>
		/// 指定された音源をターゲットデバイスから削除します。
		/// </summary>
		/// <param name="targetID">ターゲットデバイス（0=Working）</param>
		/// <param name="songIDs">曲データベースのトラックID管理番号のリストを設定します。</param>
		/// <param name="callback">削除の進行状況を通知するコールバック。不要な場合はnull</param>
		public virtual bool DeleteSongs(UInt32 targetID, IList<string> songIDs, ProgressDelegate callback) {
			return _impl.DeleteSongs(targetID, songIDs, callback);
		}


		/// <summary>
		/// 指定したターゲットデバイス中の特定プレイリストに、音楽データを追加します。
		/// </summary>
		/// <param name="toTargetID">追加先ターゲットデバイス</param>
		/// <param name="playlistName">追加先プレイリスト名</param>
		/// <param name="fromTargetID">曲の参照元ターゲットデバイス 0=master</param>
		/// <param name="songIDs">追加する音楽ＩＤのリスト</param>
		/// <param name="callback">コールバック。キャンセルする場合はcallbackの戻り値をfalseにする</param>
		/// <returns>追加に成功した場合はtrue</returns>
		public virtual bool AddPlaylistSongs(UInt32 toTargetID, string playlistName, UInt32 fromTargetID, IList<string> songIDs, ProgressDelegate callback) {
			// A false from callback cancels the add. An override that wraps callback must return
			// the caller's result unchanged, or the cancellation is lost.
			return _impl.AddPlaylistSongs(toTargetID, playlistName, fromTargetID, songIDs, callback);
		}


		/// <summary>
		/// マスター音源データベースに書き込まれた音源を指定したデバイスにコピーします
		/// </summary>
		/// <param name="targetID">コピー先のデバイス</param>
		/// <param name="songIDs">コピー元のトラック</param>
		/// <param name="callback">進捗通知</param>
		/// <returns>ユーザーキャンセル以外はtrue</returns>
		public virtual bool CopyMasterSongsToTarget(UInt32 targetID, IList<string> songIDs, ProgressDelegate callback) {
			// Only a user cancel yields false, so a true result does not by itself mean every song
			// was copied.
			return _impl.CopyMasterSongsToTarget(targetID, songIDs, callback);
		}


		/// <summary>
		/// 曲情報を更新する。
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="songIDs">更新対象となるトラックのIDのリスト</param>
		/// <param name="mask">更新対象項目</param>
		/// <param name="info">書き込む曲情報</param>
		public virtual void UpdateSongs(UInt32 targetID, IList<string> songIDs, UpdateSongsMask mask, ISongInfo info) {
			_impl.UpdateSongs(targetID, songIDs, mask, info);
		}
		/// <summary>
		/// 指定したトラックをデータベースに追加します。追加イベントは発生させません。
		/// </summary>
		/// <param name="targetID">追加先ターゲットデバイス</param>
		/// <param name="song">データベースに追加するトラック</param>
		/// <param name="callback">上書き確認のために呼ばれるコールバック</param>
		/// <returns>追加されたトラックのID</returns>
		public virtual string AddSong_NoEvent(UInt32 targetID, ISongInfo song, OverWriteConfirmDelegate callback) {
			// No notification is raised here. Overriding this alone does not change what listeners
			// see, because that goes through RaiseAddSongEvent.
			return _impl.AddSong_NoEvent(targetID, song, callback);
		}
		/// <summary>
		/// 曲情報をDBに追加した時の通知処理
		/// </summary>
		public virtual void RaiseAddSongEvent() {
			// Kept separate from AddSong_NoEvent so several additions can be announced with one
			// notification.
			_impl.RaiseAddSongEvent();
		}


		#endregion





		#region ターゲットデバイスの情報
		/// <summary>
		/// ターゲットデバイスへのアクセスインターフェースを取得します。
		///  ターゲットの追加削除がある場合は、このプロパティを再取得してください。
		/// </summary>
		public virtual ITargetDictionary TargetDevices {
			// The wrapped instance's dictionary is passed through without caching. Re-reading the
			// property after targets are added or removed reaches the current one.
			get { return _impl.TargetDevices; }
		}
		/// <summary>
		/// 現在選択中のターゲットデバイスID
		/// </summary>
		public virtual UInt32 TargetDevice {
			get { return _impl.TargetDevice; }
			set { _impl.TargetDevice = value; }
		}
		/// <summary>
		/// 現在選択中のターゲットデバイスのプレイリストが切り替わったときに発火するイベント
		/// </summary>
		public virtual event EventHandler ChangeTargetPlaylistNames {
			// Handlers are stored on the wrapped instance and the proxy never raises this event
			// itself. Overriding these accessors changes who is subscribed, not when the event
			// fires.
			add { _impl.ChangeTargetPlaylistNames += value; }
			remove { _impl.ChangeTargetPlaylistNames -= value; }
		}
		/// <summary>
		/// 現在選択中のターゲットデバイスのプレイリスト（メンバーは可変）
		/// </summary>
		public virtual IList<string> TargetPlaylistNames {
			// This is the wrapped instance's own list and its members change. Copy it before
			// iterating across calls that may switch the target.
			get { return _impl.TargetPlaylistNames; }
		}
		/// <summary>
		/// 現在ターゲットデバイスで選択されているプレイリスト
		/// </summary>
		public virtual string TargetPlaylistName {
			get { return _impl.TargetPlaylistName; }
			set { _impl.TargetPlaylistName = value; }
		}
		/// <summary>
		/// ターゲットデバイスが選択されているかどうか
		/// </summary>
		public virtual bool IsTargetSelected {
			get { return _impl.IsTargetSelected; }
		}
		/// <summary>
		/// 曲属性テーブルを取得
		/// </summary>
		public virtual DataTable GetSongAttTable() {
			return _impl.GetSongAttTable();
		}
		/// <summary>
		/// 引数で指定されたターゲットデバイスのデータベースへ内容を同期します。
		/// </summary>
		/// <param name="dbUSB">USB機器につながれたストレージに保存されたデータベースオブジェクト</param>
		/// <param name="dev">処理対象ターゲットデバイス定義</param>
		/// <param name="progressCallback">進捗を通知するために呼ばれるコールバック</param>
		/// <param name="problemCallback">エラーを通知するために呼ばれるコールバック</param>
		/// <returns>ユーザーがキャンセルしたらfalse、それ以外はtrue</returns>
		public virtual bool SyncToTarget(IUSBDatabase2 dbUSB, ITargetDevice dev, ProgressDelegate progressCallback, FileSyncCallback problemCallback) {
			return _impl.SyncToTarget(dbUSB, dev, progressCallback, problemCallback);
		}
		#endregion



		#region ■DBアクセス不可処理■
		/// <summary>
		/// データベースをロックします。
		/// 返されたインスタンスはDisposeする必要があります。
		/// </summary>
		/// <returns>IDisposeableインターフェースです。Disposeを呼ぶとロック解除されます</returns>
		public virtual IDisposable Lock() {
			// The caller owns the returned object and must Dispose it to release the lock,
			// typically in a using block. It is passed back without wrapping.
			return _impl.Lock();
		}
		/// <summary>
		/// データベースのロックを試みます。
		/// 返されたインスタンスはDisposeする必要があります。
		/// 但し他のスレッドが既にロックしている場合は、ロック成功しなかったことを示す nullを返します。
		/// </summary>
		/// <returns>
		/// ロックできたらIDisposeableインターフェース(Disposeを呼ぶとロック解除)、
		/// ロックできなかったらnull．
		/// </returns>
		public virtual IDisposable TryLock() {
			// A using block accepts the null result, so callers must test it to know whether the
			// body runs with the lock held.
			return _impl.TryLock();
		}
		#endregion

		#region ■データベースの状態を変化させる処理■

		#region DBを開く

		/// <summary>
		/// 新しいデータベースを生成します。
		/// </summary>
		/// <param name="path">データベースファイルの生成場所</param>
		public virtual void CreateDatabase(string path) {
			// Callers in this library follow this with OpenDatabase on the same path before using
			// the database.
			_impl.CreateDatabase(path);
		}
		/// <summary>
		/// データベースを開きます。
		/// </summary>
		/// <param name="path">データベースファイルのパス</param>
		public virtual void OpenDatabase(string path) {
			_impl.OpenDatabase(path);
		}
		/// <summary>
		/// データベースのトランザクションを開始します
		/// </summary>
		/// <returns>トランザクションオブジェクト</returns>
		public virtual IDbTransaction BeginTrans() {
			// The returned transaction belongs to the caller, who must commit or roll it back and
			// dispose it.
			return _impl.BeginTrans();
		}
		/// <summary>
		/// データベースを閉じます。
		/// </summary>
		public virtual void CloseDatabase() {
			_impl.CloseDatabase();
		}
		/// <summary>
		/// データベースからウォッチフォルダを読み込みます
		/// </summary>
		/// <returns>ウォッチフォルダのリスト</returns>
		public virtual IList<string> ReadWatchFolders() {
			return _impl.ReadWatchFolders();
		}
		/// <summary>
		/// データベースにウォッチフォルダを書き込みます
		/// </summary>
		/// <param name="watchFolders">ウォッチフォルダのリスト</param> 
		public virtual void WriteWatchFolders(IList<string> watchFolders) {
			_impl.WriteWatchFolders(watchFolders);
		}
		/// <summary>
		/// ターゲットデバイスを読み込みます。
		/// </summary>
		/// <returns>ターゲットデバイスオブジェクト</returns>
		public virtual ITargetDictionary ReadDevices() {
			return _impl.ReadDevices();
		}
		/// <summary>
		/// デバイスを追加可能かどうか判断します
		/// </summary>
		/// <param name="device">テストするデバイス情報</param>
		/// <returns>追加可能ならtrue、既に同じデバイスが存在していたり属性が異常な場合はfalseを返します</returns>
		public virtual bool TestAddDevice(ITargetDevice device) {
			// Duplicates and bad attributes are reported as false rather than thrown. Call this
			// before AddDevice.
			return _impl.TestAddDevice(device);
		}
		/// <summary>
		/// デバイスをデータベースに追加します。
		/// </summary>
		/// <param name="device">追加するデバイス情報</param>
		public virtual void AddDevice(ITargetDevice device) {
			_impl.AddDevice(device);
		}
		/// <summary>
		/// ターゲットデバイス情報を消去します。 
		/// </summary>
		/// <param name="device">消すデバイス情報</param>
		public virtual void DeleteDevice(ITargetDevice device) {
			_impl.DeleteDevice(device);
		}
		/// <summary>
		/// デバイス情報を更新します。
		/// </summary>
		/// <param name="device">書き込みたいデバイス情報</param>
		public virtual void UpdateDevice(ITargetDevice device) {
			_impl.UpdateDevice(device);
		}
		#endregion

		#region 検索

		/// <summary>
		/// 検索キーワード
		/// </summary>
		public virtual string SearchKeyword {
			get { return _impl.SearchKeyword; }
			set { _impl.SearchKeyword = value; }
		}
		/// <summary>
		/// 検索対象カラム
		/// </summary>
		public virtual SearchColumn SearchColumn {
			get { return _impl.SearchColumn; }
			set { _impl.SearchColumn = value; }
		}
		/// <summary>
		/// 演奏者リストが変更されたときに発火するイベント
		/// </summary>
		public virtual event EventHandler ChangeArtistNames {
			// As with ChangeTargetPlaylistNames, handlers are attached to the wrapped instance and
			// the proxy never raises this event.
			add { _impl.ChangeArtistNames += value; }
			remove { _impl.ChangeArtistNames -= value; }
		}
		/// <summary>
		/// 現在のソートオーダーでの演奏者リストを取得します
		/// </summary>
		public virtual IList<string> ArtistNames {
			get { return _impl.ArtistNames; }
		}
		/// <summary>
		/// 演奏者での絞込み条件を設定します
		/// </summary>
		/// <param name="artistNames">絞り込み演奏者</param>
		/// <returns>実際にマッチした要素</returns>
		public string[] SelectArtists(string[] artistNames) {
			// Not virtual, unlike most members. A subclass cannot intercept artist or album
			// selection by overriding, and that covers this method, GetSelectedArtists,
			// SelectAlbums and GetSelectedAlbums.
			return _impl.SelectArtists(artistNames);
		}

		/// <summary>
		/// 演奏者での絞込み条件を取得します
		/// </summary>
		/// <returns>絞り込み演奏者</returns>
		public string[] GetSelectedArtists() {
			return _impl.GetSelectedArtists();
		}
		/// <summary>
		/// 音盤リストが変更されたときに発火するイベント
		/// </summary>
		public virtual event EventHandler ChangeAlbumNames {
			// Handlers are attached to the wrapped instance; the proxy never raises this event.
			add { _impl.ChangeAlbumNames += value; }
			remove { _impl.ChangeAlbumNames -= value; }
		}
		/// <summary>
		/// 現在のソートオーダーでの音盤リストを取得します
		/// </summary>
		public virtual IList<string> AlbumNames {
			get { return _impl.AlbumNames; }
		}
		/// <summary>
		/// 音盤での絞込み条件を設定します
		/// </summary>
		/// <param name="albumNames">絞り込み音盤</param>
		/// <returns>実際にマッチした要素。</returns>
		public string[] SelectAlbums(string[] albumNames) {
			return _impl.SelectAlbums(albumNames);
		}

		/// <summary>
		/// 音盤での絞込みが指定された条件を取得します
		/// </summary>
		/// <returns>絞り込んでいる音盤。</returns>
		public string[] GetSelectedAlbums() {
			return _impl.GetSelectedAlbums();
		}
		/// <summary>
		/// 絞込み条件が変更されたときに発火するイベント
		/// </summary>
		public virtual event EventHandler ChangeFilteredView {
			// Handlers are attached to the wrapped instance; the proxy never raises this event.
			add { _impl.ChangeFilteredView += value; }
			remove { _impl.ChangeFilteredView -= value; }
		}
		/// <summary>
		/// 絞込み条件が反映されたビュー
		/// </summary>
		public virtual DataView FilteredView {
			get { return _impl.FilteredView; }
		}
		#region IDisposable メンバ

		/// <summary>
		/// オブジェクトの解放処理
		/// </summary>
		public virtual void Dispose() {
			// Disposing the proxy disposes the wrapped instance, so the proxy owns it. The same
			// instance must not also be disposed by another owner.
			_impl.Dispose();
		}

		#endregion
		#endregion

		#region 曲情報

		/// <summary>
		/// 曲情報を更新します
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス</param>
		/// <param name="song">曲情報</param>
		public virtual void UpdateSong(UInt32 targetID, ISongInfo song) {
			_impl.UpdateSong(targetID, song);
		}

		/// <summary>
		///指定したソングをデータベースから検索します
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス</param>
		/// <param name="songID">曲のID</param>
		/// <returns>曲情報</returns>
		public virtual ISongInfo FindSongByID( uint targetID, string songID ) {
			return _impl.FindSongByID( targetID, songID );
		}
		#endregion

		/// <summary>
		/// 全楽曲データサイズの合計を取得します
		/// </summary>
		public virtual ulong GetTotalSongFileSize(uint targetID) {
			return _impl.GetTotalSongFileSize( targetID );
		}



		/// <summary>
		/// 曲の属性値を設定する
		/// </summary>
		/// <param name="songID">指定songのID</param>
		/// <param name="attID">属性のＩＤ</param>
		/// <param name="subID">属性のサブＩＤ subIDを使用しない場合は、0</param>
		/// <param name="intValues">int配列</param>
		/// <param name="strValues">文字列配列</param>
		public virtual void SetSongAtt(string songID, int attID, int subID, IList<int> intValues, IList<string> strValues) {
			_impl.SetSongAtt(songID, attID, subID, intValues, strValues);
		}
		/// <summary>
		/// 楽曲IDから親ターゲットIDを返します。このクラスでは常に0を返します。
		/// </summary>
		public virtual UInt32 GetTargetIDFromSong(string songID) {
			// Does not consult the wrapped instance and ignores songID. A subclass whose songs can
			// belong to other targets has to override this.
			return 0;
		}


		/// <summary>
		/// プレイリストの曲を読み出す。
		/// </summary>
		/// <returns>プレイリストの曲のリスト</returns>
		public virtual IList<string> ReadPlaylistSong(UInt32 targetID, string playlistName) {
			return _impl.ReadPlaylistSong(targetID, playlistName);
		}

		/// <summary>
		/// プレイリスト名称を指定してプレイリスト作成
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">追加したいプレイリスト.</param>
		public virtual void AddNewPlaylist(UInt32 targetID, string playlistName) {
			_impl.AddNewPlaylist(targetID, playlistName);
		}
		/// <summary>
		/// プレイリスト名を指定してプレイリスト名を変更
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="oldName">変更前の名前</param>
		/// <param name="newName">変更後の名前</param>
		public virtual void RenamePlaylist(UInt32 targetID, string oldName, string newName) {
			_impl.RenamePlaylist(targetID, oldName, newName);
		}
		/// <summary>
		/// プレイリスト名を指定して削除
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">削除したいプレイリスト</param>
		public virtual void DeletePlaylist(UInt32 targetID, string playlistName) {
			_impl.DeletePlaylist(targetID, playlistName);
		}
		/// <summary>
		/// プレイリスト曲を指定して曲全体を置き換え
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">曲全体を置き換えるプレイリスト</param>
		/// <param name="songIDs">置き換える曲のリスト</param>
		public virtual void ReplacePlaylistSong(UInt32 targetID, string playlistName, IList<string> songIDs) {
			_impl.ReplacePlaylistSong(targetID, playlistName, songIDs);
		}
		/// <summary>
		/// 曲番号を指定してプレイリスト曲を削除
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">削除するプレイリスト</param>
		/// <param name="listSongIDs">プレイリストsongTrackIDリスト</param>
		public virtual void DeletePlaylistSong(uint targetID, string playlistName, IList<int> listSongIDs) {
			// Takes int entries, unlike the string song IDs used by the other members.
			_impl.DeletePlaylistSong(targetID, playlistName, listSongIDs);
		}
		/// <summary>
		/// プレイリストをm3uファイルに出力
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">書込み対象プレイリスト</param>
		/// <param name="outputFilename">出力先m3uファイル名</param>
		public virtual void ExportPlaylist(uint targetID, string playlistName, string outputFilename) {
			_impl.ExportPlaylist(targetID, playlistName, outputFilename);
		}

		/// <summary>
		/// プレイリストに所属してない指定曲を削除します。
		/// </summary>
		/// <param name="targetID">対象デバイスID</param>
		/// <param name="songIDs">削除対象の曲のリスト</param>
		/// <param name="callback">進捗情報を通知先</param>
		public virtual void DeleteSpecifiedSongWhichIsNotPlaylist(uint targetID, System.Collections.Generic.IList<string> songIDs, ProgressDelegate callback) {
			_impl.DeleteSpecifiedSongWhichIsNotPlaylist(targetID, songIDs, callback);
		}


		/// <summary>
		/// プレイリストを指定しプレイリストIDを取得します。 
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">プレイリスト名称</param>
		/// <returns>プレイリストID</returns>
		public virtual string GetPlaylistID(uint targetID, string playlistName) {
			return _impl.GetPlaylistID(targetID, playlistName);
		}
		/// <summary>
		/// プレイリストIDからプレイリスト名を取得します。
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistID">プレイリストのＩＤ</param>
		/// <returns>プレイリスト名</returns>
		public virtual string GetPlaylistName(uint targetID, string playlistID) {
			return _impl.GetPlaylistName(targetID, playlistID);
		}

		/// <summary>
		/// トラック名を全部取得
		/// </summary>
		/// <returns>トラック名とIDの辞書</returns>
		public virtual Dictionary<string, string> GetAllTTrackNames(UInt32 targetID) {
			return _impl.GetAllTTrackNames(targetID);
		}

		/// <summary>
		/// 演奏者を全部取得
		/// </summary>
		/// <param name="targetID">対象デバイスID</param>
		/// <returns>演奏者名とIDの辞書</returns>
		public virtual Dictionary<string, string> GetAllArtistNames(UInt32 targetID) {
			return _impl.GetAllArtistNames(targetID);
		}

		/// <summary>
		/// 音盤を全部取得
		/// </summary>
		/// <param name="targetID">対象デバイスID</param>
		/// <returns>音盤名とIDの辞書</returns>
		public virtual Dictionary<string, string> GetAllAlbumNames(UInt32 targetID) {
			return _impl.GetAllAlbumNames(targetID);
		}

		/// <summary>
		/// ジャンル列挙
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <returns>ジャンル名とIDの辞書</returns>
		public virtual Dictionary<string, string> GetAllGenreNames(UInt32 targetID) {
			return _impl.GetAllGenreNames(targetID);
		}



		/// <summary>
		/// 全プレイリスト列挙
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <returns>プレイリスト名とIDの辞書</returns>
		public virtual Dictionary<string, string> GetAllPlaylistNames(UInt32 targetID) {
			return _impl.GetAllPlaylistNames(targetID);
		}


		
		/// <summary>
		/// 楽曲数を得る。
		/// </summary>
		/// <returns>対象ターゲットデバイスの曲数</returns>
		public virtual int GetTotalSongCount(UInt32 targetID) {
			return _impl.GetTotalSongCount(targetID);
		}

		/// <summary>
		/// プレイリスト属性値を設定
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス</param>
		/// <param name="playlistID">プレイリストＩＤ</param>
		/// <param name="attID">属性のＩＤ</param>
		/// <param name="subID">属性のサブＩＤ subIDを使用しない場合は、0</param>
		/// <param name="intValues">int配列</param>
		/// <param name="strValues">文字列配列</param>
		public virtual void SetPlaylistAtt(uint targetID, string playlistID, int attID, int subID, IList<int> intValues, IList<string> strValues) {
			_impl.SetPlaylistAtt(targetID, playlistID, attID, subID, intValues, strValues);
		}

		/// <summary>
		/// プレイリスト属性テーブル情報を取得
		/// </summary>
		public virtual PlaylistAttTableInfo GetPlaylistTableInfo(uint target, string playlistID, int attID, int attSubID) {
			return _impl.GetPlaylistTableInfo( target, playlistID, attID, attSubID );
		}
		#endregion



		#region ファイルチェック機能系メソッド
		/// <summary>
		/// データベースを最適化します。
		/// </summary>
		public virtual void Vacuum() {
			_impl.Vacuum();
		}
		/// <summary>
		/// データベース内のファイルパスから日付情報辞書を作成します。
		/// </summary>
		/// <param name="callback">日付情報の生成完了を通知するコールバック</param>
		/// <returns>ファイルパス文字列をキーとした日付オブジェクトの辞書を返します</returns>
		public virtual IDictionary<string, DateTime> GetFileDateTimeDictionary(FinderCallback callback) {
			return _impl.GetFileDateTimeDictionary(callback);
		}
		#endregion

		#region DataTable取得
		/// <summary>
		/// プレイリスト属性テーブルを取得
		/// </summary>
		/// <returns>属性情報を格納したDataTableを返します</returns>
		public virtual DataTable GetPlaylistAttTable() {
			return _impl.GetPlaylistAttTable();
		}
		/// <summary>
		/// 指定したターゲットデバイスの曲テーブルを抽出したDataTableを返します
		/// </summary>
		/// <param name="targetID"> 対象ターゲットデバイスID</param>
		public virtual DataTable CopySongTable(UInt32 targetID) {
			return _impl.CopySongTable(targetID);
		}
		/// <summary>
		/// 指定したターゲットデバイスのプレイリスト曲リストテーブルを抽出したDataTableを返します
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイスID</param>
		public virtual DataTable CopyPlaylistSongTable(uint targetID) {
			return _impl.CopyPlaylistSongTable(targetID);
		}
		#endregion

		#region テスト用メソッド
		/// <summary>
		/// プレイリストを一覧で取得(最新の状態)
		/// </summary>
		public virtual IList<string> PlaylistNames {
			get { return _impl.PlaylistNames; }
		}

		/// <summary>
		/// 選択中のプレイリスト名
		/// </summary>
		public virtual string PlaylistName {
			get { return _impl.PlaylistName; }
			set { _impl.PlaylistName = value; }
		}

		/// <summary>
		/// プレイリストを演奏者・音盤で絞り込んだDataViewを取得
		/// </summary>
		/// <param name="targetID">対象ターゲットデバイス（0=マスターデータベース）</param>
		/// <param name="playlistName">プレイリスト名</param>
		/// <param name="artistNames">絞り込む演奏者。絞り込まない場合はnull</param>
		/// <param name="albumNames">絞り込む音盤。絞り込まない場合はnull</param>
		public virtual DataView CreateCustomFilteredView(UInt32 targetID, string playlistName, string[] artistNames, string[] albumNames) {
			return _impl.CreateCustomFilteredView(targetID, playlistName, artistNames, albumNames);
		}

		/// <summary>
		/// ビューを明示的に最新状態にします。
		/// </summary>
		public virtual void RefreshView() {
			_impl.RefreshView();
		}


		#endregion

		/// <summary>
		/// 別のデバイスに登録されているプレイリストを指定したデバイスにコピーする
		/// </summary>
		/// <param name="toTarget">登録先ターゲット</param>
		/// <param name="fromTarget">登録元ターゲット</param>
		/// <param name="playlistName">プレイリスト名</param>
		public virtual void CopyPlaylist(uint toTarget, uint fromTarget, string playlistName) {
			// The destination comes first and the source second, the same order as in
			// AddPlaylistSongs.
			_impl.CopyPlaylist(toTarget, fromTarget, playlistName);
		}
		#endregion
	}
}
