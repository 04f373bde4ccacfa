/*
 * Carries a drag's target tree ID together with the source node's key and text; the three values
 * are set only by the constructor and exposed read-only.
 */
namespace Zalnodor.Controls
{
    /// <summary>
    /// TreeViewのドラッグ情報
    /// </summary>
    public class TargetDragInfo
    {
        uint _targetId;
        string _nodekey = string.Empty;
        string _nodeText = string.Empty;

        /// <summary>
        /// Values are stored as given, so a null key or text replaces the empty-string defaults.
        /// </summary>
        public TargetDragInfo(uint targetId, string nodeKey, string nodeText)
        {
            _targetId = targetId;
            _nodekey = nodeKey;
            _nodeText = nodeText;
        }

        /// <summary>
        /// ドラッグ先TreeViewのID
        /// </summary>
        public uint TargetID
        {
            get { return _targetId; }
        }

        /// <summary>
        /// ドラッグ元TreeViewのノードキー
        /// </summary>
        public string NodeKey
        {
            get { return _nodekey; }
        }

        /// <summary>
        /// ドラッグ元TreeViewのノードテキスト
        /// </summary>
        public string NodeText
        {
            get { return _nodeText; }
        }
    }
}
