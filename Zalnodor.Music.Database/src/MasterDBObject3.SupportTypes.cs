/*
 * Support types for the master database. A V1.6 mapper turns a playlist song table into a
 * song-ID-to-file-name dictionary, shortening names to the device limit and numbering duplicates.
 * A DataView subclass disposes the table it owns. Event-argument classes describe deleted songs
 * and playlists. A row model for TBL_PLAYLIST_ATT is read as crossfade settings by a wrapper that
 * copies its generic integer and string slots. Two IDataViewParams implementations either hold
 * table, filter and sort values themselves or forward them to a live DataView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Globalization;
using System.Security.AccessControl;
using System.Timers;

using Zalnodor.Music.File;
using Zalnodor.Music.Types;
using Zalnodor.Music.Database.Properties;
using Zalnodor.Utility;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// Master database class.
    /// </summary>
    /// <remarks>
    /// Public entry specification will be changed in the future.
    /// </remarks>
    public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2, IMasterDatabaseBase, IDisposable
    {

        /// <summary>
        /// V1.6プレイリスト曲データの曲ファイルパスを算出するクラス。
        /// </summary>
        internal partial class V1_6SongFilePathTransrator : ISongFilePathTransrator
        {
            /// <summary>
            /// Returns one entry per row, keyed by SONG_ID. The table must have string SONG_ID and
            /// FILE_NAME columns, an int SYNC_ACTION column, and the ALBUM_NAME and ALBUM_TRACK
            /// sort columns. Rows are visited in album and track order, so among rows sharing a
            /// name, the first row in that order keeps the plain name. A SONG_ID that appears twice
            /// makes Dictionary.Add throw ArgumentException.
            /// </summary>
            public static IDictionary<string, string> GetDictID2File_FromPlaylistSongTable(
                ITargetDevice dev, DataTable tblPlaylistSong)
            {
                string id = dev.TargetID.ToString();
                // V1.6では曲ファイル名の最大文字数はfileName42バイトを転送する標準AV機器の場合は14文字、
                // それ以外は60文字である。それ以上の文字数の場合は切り捨てて転送する。
                // [参照]
                // ・V1.6標準AV機器HWCI p.22
                // ・V1.6 NAVUオーサリング文書 CheckListUSB-FlashROM.html
                // [注]
                // この最大文字数判定は外部版からbyte2unicodeのバージョンが間違っていることに起因する
                int MAX_FILE_NAME_LENGTH;
                // CD-R devices allow 14 characters including the extension; every other device
                // allows 60.
                if (dev is ICDRDevice)
                {
                    MAX_FILE_NAME_LENGTH = 14;
                }
                else
                {
                    MAX_FILE_NAME_LENGTH = 60;
                }
                Dictionary<string, string> dictID2File = new Dictionary<string, string>();
                using (DataView view = new DataView())
                {
                    // Maps each claimed name to the next counter value for that name. The comparer
                    // is built with CompareOptions.IgnoreCase, so names that differ only in case
                    // count as the same.
                    Dictionary<string, int> dictSecond = new Dictionary<string, int>(new CustomComparer(CompareOptions.IgnoreCase));
                    // listDup keeps the song IDs of repeated names in visit order, and dictFrom
                    // holds each one's name after any shortening.
                    List<string> listDup = new List<string>();
                    Dictionary<string, string> dictFrom = new Dictionary<string, string>();

                    // CaseSensitive プロパティを書き換えるため、ブロック内だけ case sensitive にする
                    bool bCaseSensitive = tblPlaylistSong.CaseSensitive;
                    try
                    {
                        // The table's flag is switched to true only for the time the view reads
                        // it, and the finally block restores the caller's value.
                        tblPlaylistSong.CaseSensitive = true;

                        view.Table = tblPlaylistSong;
                        //--- iPod NanoでALBUM-TRACKの昇順とすると、プレイリストすべてのソートでは設定できない
                        //--- ことが判明。（iPod nanoではプレイリスト内の曲のソートはiPod nanoでしか行われていない）
                        view.Sort = "ALBUM_NAME, ALBUM_TRACK";

                        // The rows are copied to an array first, so the loop works on a fixed
                        // snapshot in sorted order.
                        DataRowView[] rowViews = new DataRowView[view.Count];
                        view.CopyTo(rowViews, 0);
                        foreach (DataRowView drv in rowViews)
                        {
                            string songId = (string)drv["SONG_ID"];
                            SyncAction act = (SyncAction)(int)drv["SYNC_ACTION"];
                            if (act == SyncAction.Delete)
                            {
                                // A deleted song gets an empty name and claims no name, so it
                                // never collides with other songs.
                                dictID2File.Add(songId, "");
                                continue;
                            }

                            string fname = (string)drv["FILE_NAME"];
                            // **********
                            // V1.6の仕様に従い、一定の文字数の場合は対象装置に送信する直前で
                            // 文字列の切り捨てを行う。
                            // 注意：
                            // ここで文字数を判定し、ファイルを送信する直前で文字列を切り捨てるように
                            // 変更しているのは、特殊文字から特定のエンコードした際の文字数が予測しずらいため。
                            // 同じ名称のファイルがある場合は重複を回避するために文字列末尾に数字を展開するため、
                            // 文字列の切り捨ては交換が終わった実行箇所で行う必要がある。
                            // **********
                            if (MAX_FILE_NAME_LENGTH < fname.Length)
                            {
                                string ext = Path.GetExtension(fname);
                                string fwithoutext = Path.GetFileNameWithoutExtension(fname);
                                // Example for a CD-R: "LongSongTitle.mp3" has 17 characters and
                                // ".mp3" has 4, so the stem is cut to 10 characters and the result
                                // is "LongSongTi.mp3", which is 14.
                                string fshorten = fwithoutext.Substring(0, MAX_FILE_NAME_LENGTH - ext.Length);

                                // ディレクトリやファイル名として不正な文字列の場合は"_"に置き換える
                                fshorten = StringFunctions.SafeFileName(fshorten);

                                fname = fshorten + ext;
                            }

                            if (!dictSecond.ContainsKey(fname))
                            {
                                // The first row with a name keeps it, and the counter starts at 1
                                // for that name's later duplicates.
                                dictSecond.Add(fname, 1);
                                dictID2File.Add(songId, fname);
                            }
                            else
                            {
                                // 2回目に出現したら、別途処理する
                                listDup.Add(songId);
                                dictFrom.Add(songId, fname);
                            }
                        }
                    }
                    finally
                    {
                        // The view is detached before the flag is restored. Both steps run even if
                        // a cast in the loop throws.
                        view.Table = null;
                        tblPlaylistSong.CaseSensitive = bCaseSensitive;
                    }

                    // V1.6サブレット処理を真似たロジック
                    // ファイル名が被っている場合は後ろに(数字を付ける)
                    foreach (string songId in listDup)
                    {
                        string fname = dictFrom[songId];
                        string fwithoutext = Path.GetFileNameWithoutExtension(fname);
                        string ext = Path.GetExtension(fname);

                        string newFile = fname;
                        int nCounter;
                        do
                        {
                            // The counter starts at 1 for each base name and is shared by all its
                            // duplicates. Three songs named "A.mp3" become "A.mp3", "A(1).mp3" and
                            // "A(2).mp3". A candidate that already exists, such as a real
                            // "A(1).mp3", is skipped. The base name is cut so the numbered name
                            // fits the length limit, and the numbered name is added to dictSecond
                            // so that two cut names cannot come out the same.
                            nCounter = dictSecond[fname];
                            // The counter advances even when the candidate is skipped, so a later
                            // duplicate of the same name never retries a number that was already
                            // used.
                            dictSecond[fname] += 1;
                            string suffix = String.Format("({0})", nCounter);
                            // Example for a CD-R: "ABCDEFGHIJ.mp3" with suffix "(1)" leaves 14 - 3
                            // - 4 = 7 stem characters, giving "ABCDEFG(1).mp3". Math.Max keeps the
                            // length at zero or more when the suffix and extension alone exceed
                            // the limit.
                            int stemLength = Math.Max(0, Math.Min(fwithoutext.Length, MAX_FILE_NAME_LENGTH - suffix.Length - ext.Length));
                            newFile = fwithoutext.Substring(0, stemLength) + suffix + ext;
                        } while (dictSecond.ContainsKey(newFile));

                        // The chosen name is reserved with count 1, so a row whose real name is
                        // the same is numbered in turn.
                        dictSecond.Add(newFile, 1);
                        dictID2File.Add(songId, newFile);
                    }
                }

                return dictID2File;
            }
        }

        /// <summary>
        /// A DataView that owns its table. Dispose is an explicit interface method, so it runs
        /// through a using block or an IDisposable reference. A direct call on a TableView variable
        /// reaches the inherited Component.Dispose, which leaves the table undisposed.
        /// </summary>
        private class TableView : DataView, IDisposable
        {
            public TableView(DataTable table)
            {
                base.Table = table;
            }
            void IDisposable.Dispose()
            {
                DataTable t;
                t = this.Table;
                // The view is detached before the table is disposed. Table must still be set at
                // this point, because t is dereferenced without a check.
                this.Table = null;
                t.Dispose();
                base.Dispose();
            }
        }
    }

    /// <summary>
    /// Carries the target ID and the song, artist, album and genre names of deleted songs. The
    /// lists are stored by reference, so the caller and the handlers share the same instances.
    /// </summary>
    public class DeleteSongInfoEventArgs : EventArgs
    {
        public readonly uint TargetId;
        public readonly IList<string> SongNameList;
        public readonly IList<string> ArtistNameList;
        public readonly IList<string> AlbumNameList;
        public readonly IList<string> GenreNameList;
        public DeleteSongInfoEventArgs(
            uint targetId, IList<string> songNames, IList<string> artistNames, IList<string> albumNames, IList<string> genreNames)
        {
            this.TargetId = targetId;
            this.SongNameList = songNames;
            this.ArtistNameList = artistNames;
            this.AlbumNameList = albumNames;
            this.GenreNameList = genreNames;
        }
    }

    /// <summary>
    /// Carries the target ID and the name of a deleted playlist.
    /// </summary>
    public class DeletePlaylistInfoEventArgs : EventArgs
    {
        public readonly uint TargetId;
        public readonly string PlaylistName;
        public DeletePlaylistInfoEventArgs(uint targetId, string playlistName)
        {
            TargetId = targetId;
            PlaylistName = playlistName;
        }
    }
    
    /// <summary>
    /// TBL_PLAYLIST_ATTテーブルのDB行に対応するクラスです。
    /// </summary>
    public class PlaylistAttTableInfo
    {
        /// <summary>
        /// The string fields start as string.Empty, so their getters return "" rather than null
        /// until a value is assigned.
        /// </summary>
        private string _playlistId = string.Empty;
        private int _attId;
        private int _attSubId;
        private int _intValue1;
        private int _intValue2;
        private int _intValue3;
        private int _intValue4;
        private int _intValue5;
        private string _strValue1 = string.Empty;
        private string _strValue2 = string.Empty;
        private string _strValue3 = string.Empty;
        private string _strValue4 = string.Empty;
        private string _strValue5 = string.Empty;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PlaylistAttTableInfo()
        {
        }

        /// <summary>
        /// プレイリストID
        /// </summary>
        public string PLAYLIST_ID
        {
            get
            {
                return this._playlistId;
            }
            set
            {
                this._playlistId = value;
            }
        }

        /// <summary>
        /// アトリビュートID
        /// </summary>
        public int ATT_ID
        {
            get
            {
                return this._attId;
            }
            set
            {
                this._attId = value;
            }
        }
        
        /// <summary>
        /// アトリビュート補助ID
        /// </summary>
        public int ATT_SUB_ID
        {
            get
            {
                return this._attSubId;
            }
            set
            {
                this._attSubId = value;
            }
        }

        /// <summary>
        /// アトリビュート整数型追加情報１
        /// </summary>
        public int INT_VALUE1
        {
            get
            {
                return this._intValue1;
            }
            set
            {
                this._intValue1 = value;
            }
        }

        /// <summary>
        /// アトリビュート整数型追加情報２
        /// </summary>
        public int INT_VALUE2
        {
            get
            {
                return this._intValue2;
            }
            set
            {
                this._intValue2 = value;
            }
        }

        /// <summary>
        /// アトリビュート整数型追加情報３
        /// </summary>
        public int INT_VALUE3
        {
            get
            {
                return this._intValue3;
            }
            set
            {
                this._intValue3 = value;
            }
        }

        /// <summary>
        /// アトリビュート整数型追加情報４
        /// </summary>
        public int INT_VALUE4
        {
            get
            {
                return this._intValue4;
            }
            set
            {
                this._intValue4 = value;
            }
        }
        
        /// <summary>
        /// アトリビュート整数型追加情報５
        /// </summary>
        public int INT_VALUE5
        {
            get
            {
                return this._intValue5;
            }
            set
            {
                this._intValue5 = value;
            }
        }

        /// <summary>
        /// アトリビュート文字列型追加情報１
        /// </summary>
        public string STR_VALUE1
        {
            get
            {
                return this._strValue1;
            }
            set
            {
                this._strValue1 = value;
            }
        }
        
        /// <summary>
        /// アトリビュート文字列型追加情報２
        /// </summary>
        public string STR_VALUE2
        {
            get
            {
                return this._strValue2;
            }
            set
            {
                this._strValue2 = value;
            }
        }
        
        /// <summary>
        /// アトリビュート文字列型追加情報３
        /// </summary>
        public string STR_VALUE3
        {
            get
            {
                return this._strValue3;
            }
            set
            {
                this._strValue3 = value;
            }
        }
        
        /// <summary>
        /// アトリビュート文字列型追加情報４
        /// </summary>
        public string STR_VALUE4
        {
            get
            {
                return this._strValue4;
            }
            set
            {
                this._strValue4 = value;
            }
        }
        
        /// <summary>
        /// アトリビュート文字列型追加情報５
        /// </summary>
        public string STR_VALUE5
        {
            get
            {
                return this._strValue5;
            }
            set
            {
                this._strValue5 = value;
            }
        }

        /// <summary>
        /// Builds a new list on each call in slot order 1 to 5. Changes to the list are not written
        /// back to the properties.
        /// </summary>
        public IList<int> IntValues
        {
            get
            {
                return new List<int>() { INT_VALUE1, INT_VALUE2, INT_VALUE3, INT_VALUE4, INT_VALUE5 };
            }
        }
        /// <summary>
        /// Likewise a fresh snapshot of the five string slots; editing it leaves this object
        /// unchanged.
        /// </summary>
        public IList<string> StrValues
        {
            get
            {
                return new List<string>() { STR_VALUE1, STR_VALUE2, STR_VALUE3, STR_VALUE4, STR_VALUE5 };
            }
        }
    }


    /// <summary>
    /// TBL_PLAYLIST_ATTテーブルでコンテキストに応じた整数型と文字列型の情報を読み取るラッパクラスです。
    /// </summary>
    public class CrossfadePlaylistAttTableInfo
    {
        /// <summary>
        /// The slots are copied at construction, so setters on this wrapper change only its own
        /// copy and never the source PlaylistAttTableInfo. Slots 1 to 5 hold on/off, overlap,
        /// quality, update flag and file size. String slots 1 to 3 hold the file name, last update
        /// and table stamp.
        /// </summary>
        private int _intValue1;
        private int _intValue2;
        private int _intValue3;
        private int _intValue4;
        private int _intValue5;
        private string _strValue1 = string.Empty;
        private string _strValue2 = string.Empty;
        private string _strValue3 = string.Empty;
        private string _strValue4 = string.Empty;
        private string _strValue5 = string.Empty;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CrossfadePlaylistAttTableInfo(PlaylistAttTableInfo playlistAtt)
        {
            this._intValue1 = playlistAtt.INT_VALUE1;
            this._intValue2 = playlistAtt.INT_VALUE2;
            this._intValue3 = playlistAtt.INT_VALUE3;
            this._intValue4 = playlistAtt.INT_VALUE4;
            this._intValue5 = playlistAtt.INT_VALUE5;
            this._strValue1 = playlistAtt.STR_VALUE1;
            this._strValue2 = playlistAtt.STR_VALUE2;
            this._strValue3 = playlistAtt.STR_VALUE3;
            this._strValue4 = playlistAtt.STR_VALUE4;
            this._strValue5 = playlistAtt.STR_VALUE5;
        }

        /// <summary>
        /// クロスフェードのオン／オフ
        /// </summary>
        public bool CrossfadeOnOff
        {
            get
            {
                // Any positive value reads as on; zero and negative values read as off.
                return (this._intValue1 > 0);
            }
            set
            {
                if (value)
                {
                    // The setter normalises the flag to exactly 1 or 0.
                    this._intValue1 = 1;
                }
                else
                {
                    this._intValue1 = 0;
                }
            }
        }

        /// <summary>
        /// クロスフェードの重複時間設定
        /// </summary>
        public int OverlapTime
        {
            get
            {
                return this._intValue2;
            }
            set
            {
                this._intValue2 = value;
            }
        }

        /// <summary>
        /// クロスフェードのクオリティ設定
        /// </summary>
        public int QualitySetting
        {
            get
            {
                return this._intValue3;
            }
            set
            {
                this._intValue3 = value;
            }
        }

        /// <summary>
        /// クロスフェード済みファイルの更新要否
        /// </summary>
        public bool UpdateAction
        {
            get
            {
                // As with CrossfadeOnOff, only positive values read as true.
                return (this._intValue4 > 0);
            }
            set
            {
                if (value)
                {
                    this._intValue4 = 1;
                }
                else
                {
                    this._intValue4 = 0;
                }
            }
        }

        /// <summary>
        /// クロスフェード済みファイルのファイルサイズ
        /// </summary>
        public uint CrossfadeFileSize
        {
            get
            {
                // In the default unchecked context a negative stored value is reinterpreted, so -1
                // reads as 4294967295.
                return (uint)(this._intValue5);
            }
            set
            {
                // Convert.ToInt32 throws OverflowException for sizes above 2147483647, so only
                // sizes up to int.MaxValue can be stored.
                this._intValue5 = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// クロスフェード済みトラック名
        /// </summary>
        public string CrossfadeFileName
        {
            get
            {
                return this._strValue1;
            }
            set
            {
                this._strValue1 = value;
            }
        }

        /// <summary>
        /// クロスフェード済みファイルの最終更新日時
        /// </summary>
        public string CrossfadeFileLastUpdate
        {
            get
            {
                return this._strValue2;
            }
            set
            {
                this._strValue2 = value;
            }
        }

        /// <summary>
        /// プレイリストルールが変更されたことによって変化した、最新のテーブルスタンプ情報
        /// </summary>
        public string PlaylistTableUpdate
        {
            get
            {
                return this._strValue3;
            }
            set
            {
                this._strValue3 = value;
            }
        }
    }

    /// <summary>
    /// A plain holder for view settings: Table starts null, while RowFilter and Sort start empty.
    /// </summary>
    public class DataViewParams : IDataViewParams
    {
        private DataTable _Table;
        public DataTable Table
        {
            get { return this._Table; }
            set { this._Table = value; }
        }

        private string _RowFilter = string.Empty;
        public string RowFilter
        {
            get { return this._RowFilter; }
            set { this._RowFilter = value; }
        }

        private string _Sort = string.Empty;
        public string Sort
        {
            get { return this._Sort; }
            set { this._Sort = value; }
        }

    }

    /// <summary>
    /// Forwards every get and set to the wrapped DataView, so assignments take effect on that view
    /// at once.
    /// </summary>
    public class DataViewParamsAdapter : IDataViewParams
    {
        private DataView _view;
        public DataViewParamsAdapter(DataView view)
        {
            _view = view;
        }

        /// <summary>
        /// The private constructor forces callers to supply a view.
        /// </summary>
        private DataViewParamsAdapter(){}

        public DataTable Table
        {
            get { return this._view.Table; }
            set { this._view.Table = value; }
        }

        public string RowFilter
        {
            get { return this._view.RowFilter; }
            set { this._view.RowFilter = value; }
        }

        public string Sort
        {
            get { return this._view.Sort; }
            set { this._view.Sort = value; }
        }
    }
}
