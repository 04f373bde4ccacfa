using System;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// 検索対象項目
    /// </summary>
    [Serializable]
    public enum SmartPlaylistTarget
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// アルバム名
        /// </summary>
        ALBUM_NAME = 1,

        /// <summary>
        /// アーティスト名
        /// </summary>
        ARTIST_NAME = 2,

        /// <summary>
        /// ジャンル名
        /// </summary>
        GENRE_NAME = 3,

        /// <summary>
        /// アルバムトラック
        /// </summary>
        ALBUM_TRACK = 4,

        /// <summary>
        /// 製作会社
        /// </summary>
        PUBLISHER = 5,

        /// <summary>
        /// 発売年
        /// </summary>
        YEAR = 6,

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        FILE_SIZE = 7,

        /// <summary>
        /// 説明
        /// </summary>
        DESCRIPTION = 8,

        /// <summary>
        /// 再生時間
        /// </summary>
        DURATION = 9,

        /// <summary>
        /// エンコードタイプ
        /// </summary>
        ENC_TYPE = 10,

        /// <summary>
        /// サンプリングレート
        /// </summary>
        SAMPLE_RATE = 11,

        /// <summary>
        /// ビットレート
        /// </summary>
        BIT_RATE = 12,

        /// <summary>
        /// ユーザー評価
        /// </summary>
        USER_RATING = 13,

        /// <summary>
        /// 作詞者名
        /// </summary>
        WRITER_NAME = 14,

        /// <summary>
        /// 作曲者
        /// </summary>
        COMPOSER_NAME = 15,

        /// <summary>
        /// 登録日
        /// </summary>
        CREATED = 16,

        /// <summary>
        /// ファイル作成年月日
        /// </summary>
        FILE_CREATE_DATE = 17,

        /// <summary>
        /// 解析結果
        /// </summary>
        AnalyzedResult = 18,
    }
}
