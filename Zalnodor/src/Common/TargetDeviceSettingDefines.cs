namespace Zalnodor.Common
{
    /// <summary>
    /// 外部記憶装置に関する定数.
    /// </summary>
    public static class TargetDeviceSettingDefines
    {
        /// <summary>デバイス管理用フォルダ名.</summary>
        public static  string ManagementFolderName = "zalnodor.dap";

        /// <summary>ユーザーの音楽データのフォルダ名.</summary>
        public static  string MusicFolderName = "MyMusic";

        /// <summary>外部記憶装置の固有ID格納ファイル名.</summary>
        public static string ConfigSettingFileName = @"config.settings";

        /// <summary>SQLiteの保存データベースファイル名.</summary>
        public static string SQLiteDataBaseFileName = @"zalnodor.db";

        /// <summary>NW-64F形式（DapFolderでの）のデータベースファイル名.</summary>
        public static string MusicLibDataBaseFileName = @"musiclib.db";

        /// <summary>NW-64F以前のiPodの保存データベースファイル名.</summary>
        public static string DAPDataBaseFileName = @"zalnodor.dap";

        /// <summary>外部記憶装置に表示するアイコン画像ファイル.</summary>
        public static string IconFileName = @"icon.png";

        /// <summary>外部プレレイヤーリスト(パフォーマンス); kadファイルの拡張子識別子.</summary>
        public static string KadFileExtension = @".kad";
    }
}
