using System;

namespace Zalnodor.Music.Types {
	/// <summary>
	/// 同期アクションを到着します。
	/// </summary>
    public enum SyncAction : uint {
        /// <summary>
        /// The values are fixed, so a stored number keeps its meaning; zero means no action.
        /// </summary>
        None = 0,
        Add = 1,
        Replace = 2,
        Delete = 3,
        // Names other parts use for the same actions.
        NONE = None, NoNeed = None,
        ADD = Add, Added = Add, AddNew = Add,
        MODIFY = Replace, Updated = Replace,
        DELETE = Delete, Deleted = Delete,
    }

    /// <summary>
    /// 同期による変更適用先のターゲットを定義します。
    /// </summary>
    [Flags]
    public enum SyncUpdateMask : uint {
        /// <summary>
        /// (変更なし)
        /// </summary>
        None = 0,
        /// <summary>
        /// StagingIDまたはRealIDのみを同期適用先とします。
        /// </summary>
        UpdateTemporary = 0x00000001,
        /// <summary>
        /// TargetIDのみを同期適用先とします。
        /// </summary>
        UpdateTarget = 0x00000002,
        /// <summary>
        /// TemporaryとTarget両方を同期適用先とします。
        /// </summary>
        UpdateBoth = UpdateTemporary | UpdateTarget,
    }
}
