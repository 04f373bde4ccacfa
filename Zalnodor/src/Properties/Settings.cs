/*
 * Holds per-user settings for two flags, reached through the shared Default instance.
 */
namespace Zalnodor.Properties
{
    /// <summary>
    /// アプリケーションのユーザー設定（起動時のフォルダ監視、QuickTime 未インストール通知の表示）。
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so reads and writes from several threads are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// 起動時に監視フォルダのライブラリー更新を行うか
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableStartupFolderWatching
        {
            get
            {
                // The indexer key must match the property name. The value is true until the user
                // scope holds a saved value.
                return ((bool)(this["EnableStartupFolderWatching"]));
            }
            set
            {
                this["EnableStartupFolderWatching"] = value;
            }
        }

        /// <summary>
        /// QuickTime が無いときに通知を表示するか
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsDisplayUnavailableQT
        {
            get
            {
                // This defaults to true, so the notice is shown until the flag is set to false and
                // saved.
                return ((bool)(this["IsDisplayUnavailableQT"]));
            }
            set
            {
                this["IsDisplayUnavailableQT"] = value;
            }
        }
    }
}
