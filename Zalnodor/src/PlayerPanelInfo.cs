/*
 * Holds one set of song details in static fields, so every part of the program reads and writes
 * the same single copy for the life of the process. Each property is a plain pass-through to its
 * backing field, with no checks and no links between fields: setting one value never changes
 * another. IsReady is the only derived value, and it looks at the song ID alone. The Category and
 * Description attributes come from System.ComponentModel, which is why it is imported.
 */
using System.ComponentModel;

namespace Zalnodor
{
    /// <summary>
    /// 楽曲情報を共有するためのクラスです。
    /// </summary>
    public static class PlayerPanelInfo
    { 
        #region フィールド
        //楽曲ソングID
        private static string _songId = null;
        //ターゲットID
        private static uint _targetId = 0;
        //マスタソングID
        private static string _masterSongId = null;
        //サビ情報
        private static bool _zapReady = false;
        //ファイルパス
        private static string _filePath = null;
        //印象値Ｘ
        private static int _valueX = 0;
        //印象値Ｙ
        private static int _valueY = 0;
        //再生時間
        private static int _duration = 0;
        //サビ位置
        private static int _zapTime = 0;
        //元のサビ位置
        private static int _originalZapTime = 0;
        //プレイリスト名
        private static string _playlistName = null;
        //リストソングID
        private static int _listSongId = -1;
        //行インデックス番号
        private static int _rowIndex = -1;
        //ユーザー設定サビ位置有無
        private static bool _userZapSetting = false;
        //サビ再生時間
        private static int _zapPlaybackTime = -1;
        #endregion

        #region プロパティ
        /// <summary>
        /// ソングＩＤを取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("ソングIDを指定します。")]
        public static string SongID
        {
            get
            {
                // Returns null until a value is first stored, and IsReady reads this same field.
                return _songId;
            }
            set
            {
                // Any value is stored as given, and storing null makes IsReady report false again.
                _songId = value;
            }
        }
        /// <summary>
        /// ターゲットＩＤを取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("ターゲットIDを指定します。")]
        public static uint TargetID
        {
            get
            {
                // Starts at 0, and being unsigned it can hold no negative value.
                return _targetId;
            }
            set
            {
                _targetId = value;
            }
        }
        /// <summary>
        /// マスタ楽曲ＩＤを取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("マスタソングIDを指定します。")]
        public static string MasterSongID
        {
            get
            {
                return _masterSongId;
            }
            set
            {
                // Kept apart from SongID, so setting one leaves the other unchanged.
                _masterSongId = value;
            }
        }
        /// <summary>
        /// 楽曲情報有無を取得します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("楽曲情報が設定されているかを取得します。")]
        public static bool IsReady
        {
            get
            {
                // Only SongID is checked, so after assigning a new SongID the other properties may
                // still hold the previous song's values or their defaults until each one is set.
                if (_songId != null)
                    return true;

                // Reached while SongID is null, which includes the starting state.
                return false;
            }//get
        }
        /// <summary>
        /// サビ情報の有無を取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("サビ開始位置が設定されているかを取得/設定します。")]
        public static bool IsZapReady
        {
            get
            {
                // This flag is kept apart from ZapTime, whose default of 0 cannot show whether a
                // position was ever stored, so callers need this flag to tell.
                return _zapReady;
            }
            set
            {
                // Changing the flag leaves ZapTime, OriginalZapTime and IsUserZapSetting as they
                // were.
                _zapReady = value;
            }
        }
        /// <summary>
        /// ファイルパスを取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("ファイルパスを取得/設定します。")]
        public static string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }
        /// <summary>
        /// 再生時間を取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("再生時間を取得/設定します。")]
        public static int Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                // No range check, so a negative or zero duration is kept as it is.
                _duration = value;
            }
        }
        /// <summary>
        /// 印象値Ｘを取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("印象値Xを取得/設定します。")]
        public static int ValueX
        {
            get
            {
                return _valueX;
            }
            set
            {
                // Independent of ValueY, and both default to 0.
                _valueX = value;
            }
        }
        /// <summary>
        /// 印象値Ｙを取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("印象値Yを取得/設定します。")]
        public static int ValueY
        {
            get
            {
                return _valueY;
            }
            set
            {
                _valueY = value;
            }
        }
        /// <summary>
        /// サビ位置を取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("サビ位置を取得/設定します。")]
        public static int ZapTime
        {
            get
            {
                return _zapTime;
            }
            set
            {
                // OriginalZapTime is not updated here, so after ZapTime = 5000 the two differ
                // until OriginalZapTime is also set.
                _zapTime = value;
            }
        }
        /// <summary>
        /// 元のサビ位置を取得/設定します。
        /// </summary>
        [Category("楽曲情報")]
        [Description("オリジナルのサビ位置を取得/設定します。")]
        public static int OriginalZapTime
        {
            get
            {
                return _originalZapTime;
            }
            set
            {
                // This setter is the only way this value changes.
                _originalZapTime = value;
            }
        }
        //プレイリスト名
        [Category("楽曲情報")]
        [Description("プレイリスト名の取得/設定します。")]
        public static string PlaylistName
        {
            get { return _playlistName; }
            set { _playlistName = value; }
        }
        //リストソングID
        [Category("楽曲情報")]
        [Description("リストソングIDの取得/設定します。")]
        public static int ListSongId
        {
            // Defaults to -1, unlike the earlier int properties, which start at 0, so -1 is the
            // value seen before anything is stored.
            get { return _listSongId; }
            set { _listSongId = value; }
        }
        //行インデックス番号
        [Category("楽曲情報")]
        [Description("行インデックス番号の取得/設定します。")]
        public static int RowIndex
        {
            // Also starts at -1, so a stored 0 is a real first row rather than the default.
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }
        //ユーザー設定サビ位置有無
        [Category("楽曲情報")]
        [Description("ユーザー設定サビ位置有無の取得/設定します。")]
        public static bool IsUserZapSetting
        {
            get { return _userZapSetting; }
            // Independent of IsZapReady, and setting one does not set the other.
            set { _userZapSetting = value; }
        }
        //サビ再生時間
        [Category("楽曲情報")]
        [Description("サビ再生時間の取得/設定します。")]
        public static int ZapPlayTime
        {
            // Starts at -1, which is distinct from a stored play time of 0.
            get { return _zapPlaybackTime; }
            set { _zapPlaybackTime = value; }
        }
        #endregion
    }
}
