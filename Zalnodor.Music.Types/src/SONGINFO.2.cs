using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zalnodor.Music.Types {
	/// <summary>
	/// <para>曲データベースに格納するための楽曲情報を表します。</para>
	/// <para>
	/// ISongInfoから構造体に変換するには Info2Structure() を、
	/// 逆変換するには IMusicDBManager.Structure2Info() を使用してください。
	/// </para>
	/// </summary>
	/// <remarks>
	/// 構造体にしている理由：内部動作にて何度もコンバートしているので、高速化目的です。
	/// なお、メモリの無駄遣い・コピーコストの問題でクラス化した場合の検証は行っていません。
	/// </remarks>
	[Serializable]
	struct SONGINFO {
		/// <summary>
		/// ファイル名
		/// </summary>
		public string FILE_NAME;	//３バイト以下はPCでだけ判断

		/// <summary>
		/// ファイルのフォルダ名
		/// </summary>
		public IManagedFilePath FILE_DIR;

		/// <summary>
		/// ファイルサイズ(バイト)
		/// </summary>
		public int FILE_SIZE;

		/// <summary>
		/// ファイルの変更日時
		/// </summary>
		public DateTime FILE_DATE;

		/// <summary>
		/// ファイルの拡張子
		/// </summary>
		public string FILE_EXT;

		/// <summary>
		/// サンプリング周波数(Hz)、(kHz単位ではない）
		/// </summary>
		public int SAMPLE_RATE;

		/// <summary>
		/// サンプリングビット数(ビット)
		/// </summary>
		public int SAMPLE_BIT;

		/// <summary>
		/// チャンネル数
		/// </summary>
		public int SAMPLE_CH;

		/// <summary>
		/// 楽曲時間(ミリ秒)
		/// </summary>
		public int DURATION;

		/// <summary>
		/// エンコード方式
		/// </summary>
		public string ENC_TYPE;

		/// <summary>
		/// 可変ビットレートであるかを表すビットフラグ
		/// </summary>
		public bool IS_VBR;

		/// <summary>
		/// ビットレート(kbps)
		/// </summary>
		public int BIT_RATE;

		/// <summary>
		/// 曲名
		/// </summary>
		public string SONG_NAME;

		/// <summary>
		/// アルバムのトラック番号
		/// </summary>
		public int ALBUM_TRACK;

		/// <summary>
		/// アルバム名
		/// </summary>
		public string ALBUM_NAME;//15バイト以上を許容しない

		/// <summary>
		/// アーティスト名
		/// </summary>
		public string ARTIST_NAME;

		/// <summary>
		/// 楽曲のジャンル
		/// </summary>
		public string GENRE_NAME;

		/// <summary>
		/// アルバムの出版年
		/// </summary>
		public string YEAR;

		/// <summary>
		/// 出版社名
		/// </summary>
		public string PUBLISHER;//[15]

		/// <summary>
		/// 作詞者名
		/// </summary>
		public string AUTHOR_NAME;//[12]

		/// <summary>
		/// 作曲者名
		/// </summary>
		public string COMPOSER_NAME;//[12]

		/// <summary>
		/// 演奏者名
		/// </summary>
		public string CONDUCTOR_NAME;//[12]

		/// <summary>
		/// スコアライター名
		/// </summary>
		public string WRITER_NAME;//[12]

		/// <summary>
		/// 付帯説明文
		/// </summary>
		public string DESCRIPTION;//[128]

		/// <summary>
		/// 著作権保護の有無（true=保護あり）
		/// </summary>
		public bool IS_PROTECTED;

		/// <summary>
		/// 表示使用不可。楽曲の評価を格納する
		/// </summary>
		public int USER_RATING;

		/// <summary>
		/// アルバムアート。Notnull。
		/// </summary>
		public System.Collections.Generic.IList<System.Drawing.Bitmap> PICTURE;

		/// <summary>
		/// 楽曲ID
		/// </summary>
		public string SONG_ID;

		public IPictureContents PICT_ID;
		
	}
}
