/*
 * Holds what the builder needs for each source audio file, its path, its length in seconds and its
 * type as the lower-cased extension without the dot, together with the type constants that
 * extension is matched against.
 */
namespace Zalnodor.Music.File
{
    /// <summary>
    /// クロスフェード元音声ファイル情報クラス用情報クラス
    /// </summary>
    public class CrossFadeSourceFileInfo
    {
        /// <summary>
        /// Length in seconds, for example 180.5; CreateXTL uses it for clip stop times and to
        /// decide whether a clip is long enough to fade.
        /// </summary>
        private float _duration;
        private string _fileName = string.Empty;
        private string _encodeType = string.Empty;

        #region コンストラクタ

        /// <summary>
        /// クロスフェードソース情報クラスのインスタンスを初期化する
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="duration">再生時間</param>
        /// <param name="encodeType">エンコードフォーマット</param>
        public CrossFadeSourceFileInfo(string fileName, float duration, string encodeType)
        {
            _fileName = fileName;
            _duration = duration;
            _encodeType = encodeType;
        }
        #endregion

        #region publicメソッド
        /// <summary>
        /// ファイル名へのgetter
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }
        /// <summary>
        /// 持続時間へのgetter
        /// </summary>
        public float Duration
        {
            get { return _duration; }
        }
        /// <summary>
        /// エンコードフォーマットgetter
        /// </summary>
        public string EncodeType
        {
            get { return _encodeType; }
        }
        #endregion
    }

    /// <summary>
    /// クロスフェードで扱うファイルタイプ定義
    /// </summary>
    public class CrossFadeEncodeFormatType
    {
        /// <summary>
        /// Compared with the lower-cased extension without its dot; m4a marks the AAC sources,
        /// which are converted to WMA before use.
        /// </summary>
        public const string WMA = "wma";
        public const string MP3 = "mp3";
        public const string WAV = "wav";
        public const string AAC = "m4a";
    }
}
