using System;
using System.Security.Principal;

namespace Zalnodor.Utility
{
	/// <summary>
	/// ボリューム情報構造体
	/// </summary>
	public class VolumeInfo
	{
		/// <summary>
		/// ドライブルート
		/// </summary>
		public string rootDir;
		/// <summary>
		/// ボリューム名
		/// </summary>
		public string volumeName;
		/// <summary>
		/// ボリュームシリアル値
		/// </summary>
		public UInt32 volumeSerial;
		/// <summary>
		/// ボリュームコンポーネントの最大レングス
		/// </summary>
		public UInt32 maxComponentLength;
		/// <summary>
		/// ファイルシステム名
		/// </summary>
		public string fileSystemName;
		/// <summary>
		/// ボリューム機能オプション
		/// </summary>
		public UInt32 fileSystemOption;
	}

}
