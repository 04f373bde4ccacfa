using System;

namespace Zalnodor.DataManager
{
	/// <summary>
	/// 表示列情報クラス
	/// </summary>
	public class DisplayItemInfo : IComparable<DisplayItemInfo>
	{
		/// <summary>表示する列(ID)</summary>
		public DisplayItemId itemId;
		/// <summary>列の表示／非表示フラグ(初期値：表示)</summary>
		public bool visible;
		/// <summary>表示幅</summary>
		public int width;
		/// <summary>表示位置</summary>
		public int position;

		// 各列の定義
		/// <summary>表示列名(日本語)</summary>
		public string columnHeaderText;
		/// <summary>列名(英語)</summary>
		public string columnName;
		/// <summary>列名でソート可否</summary>
		public bool sortColumn;

		/// <summary>
		/// arg0 == this：0
		/// arg0 前：-1
		/// arg0 後：1
		/// </summary>
		/// <param name="item">比較対象</param>
		/// <returns>比較結果</returns>
		public int CompareTo(DisplayItemInfo item)
		{
			// Ordering depends on position alone. For example, position 2 against 5 gives -1, and
			// equal positions give 0 whatever the item IDs. A null argument throws.
			return this.position.CompareTo(item.position);
		}
	}

	/// <summary>
	/// 転送不可ファイルの表示するための設定
	/// </summary>
	public class UserSettingEnableFileType
	{
		#region メンバ変数
		/// <summary>
		/// The parameterless constructor sets all four flags to true, so a new setting allows every
		/// file type until a flag is cleared.
		/// </summary>
		private bool _enableMP3;
		private bool _enableWMA;
		private bool _enableWAV;
		private bool _enableM4A;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public UserSettingEnableFileType()
			: this(true, true, true, true)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="enableMP3">MP3有効</param>
		/// <param name="enableWMA">WMA有効</param>
		/// <param name="enableWAV">WAV有効</param>
		/// <param name="enableM4A">M4A有効</param>
		public UserSettingEnableFileType(bool enableMP3,bool enableWMA,bool enableWAV,bool enableM4A)
		{
			_enableMP3 = enableMP3;
			_enableWMA = enableWMA;
			_enableWAV = enableWAV;
			_enableM4A = enableM4A;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// MP3有効プロパティ
		/// </summary>
		public bool EnableMP3
		{
			get
			{
				return _enableMP3;
			}
			set
			{
				_enableMP3 = value;
			}
		}

		/// <summary>
		/// WMA有効プロパティ
		/// </summary>
		public bool EnableWMA
		{
			get
			{
				return _enableWMA;
			}
			set
			{
				_enableWMA = value;
			}
		}

		/// <summary>
		/// WAV有効プロパティ
		/// </summary>
		public bool EnableWAV
		{
			get
			{
				return _enableWAV;
			}
			set
			{
				_enableWAV = value;
			}
		}

		/// <summary>
		/// M4A有効プロパティ
		/// </summary>
		public bool EnabelM4A
		{
			// Reads and writes _enableM4A; callers must use the name exactly as it is spelled
			// here.
			get
			{
				return _enableM4A;
			}
			set
			{
				_enableM4A = value;
			}
		}
		#endregion

	}
}
