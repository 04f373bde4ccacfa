namespace Zalnodor.Music.Database
{
    /// <summary>
    /// 楽曲情報テーブルのカラム名
    /// </summary>
    public static class SongTableColumnName
    {
        /// <summary>
        /// ソングID
        /// </summary>
        public const string SongId = "SONG_ID";

        /// <summary>
        /// ターゲットID
        /// </summary>
        public const string TargetId = "TARGET_ID";

        /// <summary>
        /// マスターソングID
        /// </summary>
        public const string MasterSongId = "MASTER_SONG_ID";

        /// <summary>
        /// ファイル名
        /// </summary>
        public const string FileName = "FILE_NAME";

        /// <summary>
        /// インポートしたフォルダのパス
        /// </summary>
        public const string ImportFolder = "IMPORT_FOLDER";

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public const string FileSize = "FILE_SIZE";

        /// <summary>
        /// ファイル更新日時
        /// </summary>
        public const string FileUpdate = "FILE_DATE";

        /// <summary>
        /// ファイル作成日時
        /// </summary>
        public const string FileCreateDate = "FILE_CREATE_DATE";

        /// <summary>
        /// ファイル拡張子
        /// </summary>
        public const string FileExtention = "FILE_EXT";

        /// <summary>
        /// サンプリングレート
        /// </summary>
        public const string SamplingRate = "SAMPLE_RATE";

        /// <summary>
        /// サンプリングビット
        /// </summary>
        public const string SamplingBit = "SAMPLE_BIT";

        /// <summary>
        /// サンプリングチャンネル
        /// </summary>
        public const string SamplingChannel = "SAMPLE_CH";

        /// <summary>
        /// 再生時間
        /// </summary>
        public const string Duration = "DURATION";

        /// <summary>
        /// エンコードタイプ
        /// </summary>
        public const string EncodeType = "ENC_TYPE";

        /// <summary>
        /// 可変や定ビットレートの種類
        /// </summary>
        public const string IsVBR = "IS_VBR";

        /// <summary>
        /// ビットレート
        /// </summary>
        public const string Bitrate = "BIT_RATE";

        /// <summary>
        /// ソング名
        /// </summary>
        public const string SongName = "SONG_NAME";

        /// <summary>
        /// アルバムトラック
        /// </summary>
        public const string AlbumTrack = "ALBUM_TRACK";

        /// <summary>
        /// アーティスト名
        /// </summary>
        public const string ArtistName = "ARTIST_NAME";

        /// <summary>
        /// アルバム名
        /// </summary>
        public const string AlbumName = "ALBUM_NAME";

        /// <summary>
        /// ジャンル名
        /// </summary>
        public const string GenreName = "GENRE_NAME";

        /// <summary>
        /// 発売年
        /// </summary>
        public const string Year = "YEAR";

        /// <summary>
        /// 製作会社
        /// </summary>
        public const string Publisher = "PUBLISHER";

        /// <summary>
        /// 著作権者
        /// </summary>
        public const string AuthorName = "AUTHOR_NAME";

        /// <summary>
        /// 作曲者
        /// </summary>
        public const string ComposerName = "COMPOSER_NAME";

        /// <summary>
        /// 指揮者
        /// </summary>
        public const string ConductorName = "CONDUCTOR_NAME";

        /// <summary>
        /// 作曲・作詞者
        /// </summary>
        public const string WriterName = "WRITER_NAME";

        /// <summary>
        /// 説明
        /// </summary>
        public const string Description = "DESCRIPTION";

        /// <summary>
        /// 著作権保護有
        /// </summary>
        public const string IsProtected = "IS_PROTECTED";

        /// <summary>
        /// ユーザー評価
        /// </summary>
        public const string UserRating = "USER_RATING";

        /// <summary>
        /// 登録日
        /// </summary>
        public const string ResisteredDate = "CREATED";

        /// <summary>
        /// 情報更新日付
        /// </summary>
        public const string InformationModified = "MODIFIED";


        /// <summary>
        /// ピクチャID
        /// </summary>
        public const string PictId = "PICT_ID";

        /// <summary>
        /// ターゲットフォルダ名（？）
        /// </summary>
        public const string TargetFolder = "TARGET_FOLDER";

        /// <summary>
        /// リストソングID
        /// </summary>
        public const string ListSongId = "LISTSONG_ID";


        /// <summary>
        /// 解析状態
        /// </summary>
        public const string AnalyzeStatusImage = "ANALYZE_STATUS_IMAGE";

        /// <summary>
        /// 再生ステータスイメージ
        /// </summary>
        public const string PlayStatusImage = "PLAY_STATUS_IMAGE";

        #region 楽曲解析で付与するカラム(DatabaseSongColumnMerge.csと内容を合わせること)
        /// <summary>
        /// ムードステータス情報のテーブル名
        /// </summary>
        public const string MusicSommelierTable = "_1001";

        /// <summary>
        /// ムードパラメータX
        /// </summary>
        public const string ExpressionValueX = "_SOM_X";

        /// <summary>
        /// ムードパラメータY
        /// </summary>
        public const string ExpressionValueY = "_SOM_Y";

        /// <summary>
        /// ざっぴん用ムードパラメータ
        /// </summary>
        public const string ZapStartTime = "_ZAP_S";

        /// <summary>
        /// 解析ステータス
        /// </summary>
        public const string AnalysisStatus = "_SOM_STAT";
        #endregion
    }
}
