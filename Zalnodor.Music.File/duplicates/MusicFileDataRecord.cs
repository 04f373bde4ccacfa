using System;
using System.Collections.Generic;

using Zalnodor.Music.Types;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// CrossFadeFileProgressEventHandlerで利用するEventArgsクラス
	/// </summary>
	public class CrossFadeFileProgressChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Now and Max are passed through unchanged; nothing here keeps Now within 0 to Max.
		/// </summary>
		private int _now;
		private int _max;

		private CrossFadeFileProcType _procType;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="now">現在の進捗</param>
		/// <param name="max">進捗の最大値</param>
		/// <param name="type">処理タイプ</param>
		public CrossFadeFileProgressChangedEventArgs(int now, int max, CrossFadeFileProcType type)
		{
			_now = now;
			_max = max;
			_procType = type;
		}

		/// <summary>
		/// 現在の進捗を取得するプロパティ
		/// </summary>
		public int Now
		{
			get { return _now; }
		}

		/// <summary>
		/// 進捗の最大値を取得するプロパティ
		/// </summary>
		public int Max
		{
			get { return _max; }
		}

		/// <summary>
		/// 処理タイプ取得用プロパティ
		/// </summary>
		public CrossFadeFileProcType ProcType
		{
			get { return _procType; }
		}
	}

	/// <summary>
	/// CrossFadeFileCompletedEventHandlerで利用するEventArgsクラス
	/// </summary>
	public class CrossFadeFileCompetedEventArgs : EventArgs
	{
		private CrossFadeFileProcType _prcoType;
		/// <summary>
		/// The only constructor always replaces this default with the result it is given.
		/// </summary>
		private CrossFadeFileResultCode _result = CrossFadeFileResultCode.Unknown;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="result">処理結果</param>
		/// <param name="type">処理タイプ</param>
		public CrossFadeFileCompetedEventArgs(CrossFadeFileResultCode result, CrossFadeFileProcType type)
		{
			_result = result;
			_prcoType = type;
		}

		/// <summary>
		/// 処理結果取得用プロパティ
		/// </summary>
		public CrossFadeFileResultCode Result
		{
			get { return _result; }
		}

		/// <summary>
		/// 処理タイプ取得用プロパティ
		/// </summary>
		public CrossFadeFileProcType ProcType
		{
			get { return _prcoType; }
		}
	}

	/// <summary>
	/// クロスフェードファイルの情報を格納するクラス
	/// </summary>
	public class CrossFadeFileInfo
	{
		/// <summary>
		/// All values are fixed at construction, since the record has no setters. LastUpdate stays
		/// a string in whatever form the caller supplied.
		/// </summary>
		private string _fileName = string.Empty;
		private uint _fileSize;
		private string _lastUpdate = string.Empty;
		private int _overlapTime;
        private Guid _profileId = Guid.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="fileName">ファイル名／パス</param>
		/// <param name="fileSize">ファイルサイズ</param>
		/// <param name="lastUpdate">更新日時</param>
		/// <param name="overlapTime">オーバーラップ時間</param>
		/// <param name="profileId">WmaProfileID</param>
        public CrossFadeFileInfo(string fileName, uint fileSize, string lastUpdate, int overlapTime, Guid profileId)
		{
			_fileName = fileName;
			_fileSize = fileSize;
			_lastUpdate = lastUpdate;
			_overlapTime = overlapTime;
            _profileId = profileId;
		}

		/// <summary>
		/// ファイル名／パスを取得するプロパティ
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
		}

		/// <summary>
		/// ファイルサイズ取得用プロパティ
		/// </summary>
		public uint FileSize
		{
			get { return _fileSize; }
		}

		/// <summary>
		/// 最終更新日時取得用プロパティ
		/// </summary>
		public string LastUpdate
		{
			get { return _lastUpdate; }
		}

		/// <summary>
		/// クロスフェード時間取得用プロパティ
		/// </summary>
		public int OverlapTime
		{
			get { return _overlapTime; }
		}

        /// <summary>
        /// WMAプロファイルID取得用プロパティ
        /// </summary>
		public Guid ProfileID
		{
            get { return _profileId; }
		}
	}

    /// <summary>
    /// CreateCrossFadeFileを利用するために必要な情報を格納するクラス
    /// </summary>
    public class CrossFadeFileSettingInfo
    {
        private string _playlistId;
        /// <summary>
        /// The list is stored as passed, not copied, so later changes by the caller show through
        /// FileNameList.
        /// </summary>
        private IList<string> _fileNameList;
        /// <summary>
        /// OverlapTime is stored as given, with no range check here.
        /// </summary>
        private int _overlapTime;
        /// <summary>
        /// WMAファイル用。
        /// オーバーラップ時のような、デジタル波形を
        /// 直接触って処理する場合必要になる
        /// </summary>
        private Guid _wmaProfileId = Guid.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="playlistId">再生リストID</param>
        /// <param name="fileNameList">ファイル名／パスリスト</param>
        /// <param name="overlapTime">オーバーラップ時間</param>
        /// <param name="wmaProfileId">WmaProfileID</param>
        public CrossFadeFileSettingInfo(string playlistId, IList<string> fileNameList, int overlapTime, Guid wmaProfileId)
        {
            _playlistId = playlistId;
            _fileNameList = fileNameList;
            _overlapTime = overlapTime;
            _wmaProfileId = wmaProfileId;
        }

        /// <summary>
        /// 再生リストIDを取得するプロパティ
        /// </summary>
        public string ProfileID
        {
            // This returns the playlist ID passed to the constructor; the WMA profile comes from
            // WmaProfileID.
            get { return _playlistId; }
        }

        /// <summary>
        /// 再生リストに含まれるファイルのファイル名／パスリストを取得するプロパティ
        /// </summary>
        public IList<string> FileNameList
        {
            get { return _fileNameList; }
        }

        /// <summary>
        /// クロスフェードする時間を取得するプロパティ
        /// </summary>
        public int OverlapTime
        {
            get { return _overlapTime; }
        }

        /// <summary>
        /// WmaProfileID取得プロパティ
        /// </summary>
        public Guid WmaProfileID
        {
            get { return _wmaProfileId; }
        }
    }
}
