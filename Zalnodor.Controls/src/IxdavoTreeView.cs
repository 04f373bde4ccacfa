/*
 * A flat tree view of playlist nodes that begins with one special all-songs node and paints every
 * row itself, highlighting rows while data is dragged over it. Initialize stores the all-songs
 * node's key, text and icon and calls ClearNodes, which empties the list and re-adds that node
 * first, so right afterwards it is the node at index 0. The add, remove, find and select methods
 * then work on root nodes only, matching by key, text or tag. OnPaint walks the visible nodes from
 * TopNode, and OwnerDrawNode paints each background, icon and text from the drag state that the
 * drag handlers keep in _dragEnter and _dragPos.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DragHelper = Zalnodor.Win32.Win32API.DragHelper;

namespace Zalnodor.Controls
{
    public class IxdavoTreeView : TreeView
    {
        /// <summary>
        /// IsPlaylistNode treats every node whose Name differs from this value as a playlist.
        /// </summary>
        private string _allSongNodeKey;//--- すべての曲の表示ノードのキー名
        /// <summary>
        /// IsSamePlaylistName skips every node showing this text.
        /// </summary>
        private string _allSongNodeText;//--- すべての曲の表示ノードの名前
        private int _allSongNodeIconIndex;// すべての曲の表示ノードの中のアイコン
        /// <summary>
        /// Chooses between the focus-dependent gradients and the plain gray selection style in
        /// OwnerDrawNode.
        /// </summary>
        private bool _selectedView;//--- 選択行でのハイライト表示状態
        /// <summary>
        /// Assigned as the control's ImageList, which OwnerDrawNode requires to be non-null before
        /// it draws anything.
        /// </summary>
        private ImageList _dummyImageList;//--- ダミー用のイメージリスト
        /// <summary>
        /// Set and cleared by the two update methods and read back only through IsNowUpdating; no
        /// drawing or node method here checks it.
        /// </summary>
        private bool _beginUpdating;//--- 表示を更新し始めたかの状態
        private Color _gradientColorStart = Color.FromArgb(89, 120, 150);//--- ハイライト表示のグラデーションの開始色
        private Color _gradientColorEnd = Color.FromArgb(161, 186, 224);//--- ハイライト表示のグラデーションの終了色
        /// <summary>
        /// Defaults to the enum's zero value, Horizontal; also directs the gray gradients used for
        /// unfocused or plain selections.
        /// </summary>
        private LinearGradientMode _gradientMode;//--- ハイライト表示のグラデーションの向き
        /// <summary>
        /// When true, file drops may target only the node at index 0, and other drags are kept off
        /// that node.
        /// </summary>
        private bool _allowFileDrop;//--- エクスプローラからのドラグ＆ドロップのファイルのドロップ許可
        /// <summary>
        /// Created lazily by the IconImageList getter; OwnerDrawNode reads the field directly, so
        /// no row is drawn until this list exists and has items.
        /// </summary>
        private IxdavoImgaeList _iconImageList;//---イメージリスト

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Left edge of the first painted node's bounds, captured once, with MaxValue meaning not
        /// yet captured; subtracting it from each node's Left puts root-level icons at x = 0.
        /// </summary>
        private int drawStartTextX = Int32.MaxValue;
        /// <summary>
        /// Used for the icon rectangle and its vertical centering; matches the 16x16 dummy image.
        /// </summary>
        private Size _iconSize = new Size(16, 16);

        /// <summary>
        /// ドラグ＆ドロップの状態
        /// </summary>
        private bool _dragEnter = false;//--- アイテム入力情報を受け入れるコントロールにマウスポインタがドラグしてきているか
        /// <summary>
        /// -1 means no row is highlighted; otherwise it is the index of the root node drawn with
        /// the Hot state.
        /// </summary>
        private Int32 _dragPos = -1;    //--- ドラグしてきているアイテムの位置
        /// <summary>
        /// Only OnDragOver reads it, comparing it with _dragPos to skip repaints when the hovered
        /// row has not changed.
        /// </summary>
        private Int32 _dragPosOld = -1; //--- ドラグしてきているアイテムの最終位置
        /// <summary>
        /// Set on every press and is null when the press lands on empty space; OnItemDrag
        /// substitutes it for the event's item.
        /// </summary>
        private TreeNode _mouseDownNode;  //--- マウスボタンを押したノード

        public IxdavoTreeView()
        {
            InitializeComponent();
            //---ダブルバッファリングを有効とする
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // UserPaint routes painting through OnPaint, where DrawDisplayedItem draws every
            // visible row; ResizeRedraw repaints the whole client area after a resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
            //---ダミーのイメージリストの作成
            _dummyImageList = new ImageList();
            _dummyImageList.ColorDepth = ColorDepth.Depth32Bit;
            _dummyImageList.Images.Add("DummuImage", new Bitmap(16, 16));
            // With an image list assigned, the base control lays out each node's bounds with room
            // for an image before the text, and OwnerDrawNode fills that room from IconImageList.
            this.ImageList = _dummyImageList;
        }

        /// <summary>
        /// Must run before nodes are used, because ClearNodes and every all-songs check read the
        /// three fields it sets; calling it again resets the list to the single all-songs node.
        /// </summary>
        public void Initialize(string allSongNodeKey, string allSongNodeText,int allSongNodeIconIndex)
        {
            _allSongNodeKey = allSongNodeKey;
            _allSongNodeText = allSongNodeText;
            _allSongNodeIconIndex = allSongNodeIconIndex;
            ClearNodes();
        }

        public void ClearNodes()
        {
            this.Nodes.Clear(); //---表示ノードをクリア
            // Added right after clearing, so the all-songs node takes index 0, which OnDragOver
            // and the empty-name select methods rely on.
            AddPlaylist(_allSongNodeKey, _allSongNodeText, _allSongNodeIconIndex); //---「すべての曲」の表示ノードを追加
        }

        /// <summary>
        /// 表示ノードでの行選択時のハイライト表示状態
        /// </summary>
        [Browsable(false)]
        public bool SelectedTreeView
        {
            get { return _selectedView; }
            set
            {
                _selectedView = value;
                // Repaints so the selected row switches between the gradient and gray styles.
                Invalidate();
            }
        }

        /// <summary>
        /// 表示ノードにプレイリストを追加
        /// </summary>
        /// <param name="keyName">プレイリストキー名</param>
        /// <param name="displayText">表示するプレイリスト名</param>
        /// <param name="iconIndex">表示するアイコンのインデックス</param>
        /// <returns>
        /// 表示ノードのインデックス
        /// </returns>
        public Int32 AddPlaylist(string keyName, string displayText, int iconIndex)
        {
            return AddPlaylist(keyName, displayText, iconIndex, null);
        }

        /// <summary>
        /// 表示ノードにプレイリストを追加
        /// </summary>
        /// <param name="keyName">プレイリストキー名</param>
        /// <param name="displayText">表示するプレイリスト名</param>
        /// <param name="iconIndex">表示するアイコンのインデックス</param>
        /// <param name="tag">付加情報</param>
        /// <returns>
        /// 表示ノードのインデックス
        /// </returns>
        public Int32 AddPlaylist(string keyName, string displayText, int iconIndex, object tag)
        {
            var node = new TreeNode();
            node.Name = keyName;
            node.Text = displayText;
            node.ImageIndex = iconIndex;
            node.Tag = tag;
            // Nodes are appended at the root, so the returned index equals the previous node
            // count; duplicate keys or texts are not rejected.
            int index = Nodes.Add(node);
            return index;
        }

        /// <summary>
        /// 指定したプレイリストを削除
        /// </summary>
        /// <param name="keyName">プレイリストキー名</param>
        public void RemovePlaylist(string keyName)
        {
            // A missing key is ignored rather than raising an error.
            if (Nodes.ContainsKey(keyName))
            {
                Nodes.RemoveByKey(keyName);
            }
        }

        /// <summary>
        /// 指定したプレイリストのアイコンを置き換える
        /// </summary>
        /// <param name="playlistName">プレイリスト名</param>
        /// <param name="iconIndex">アイコン・インデックス</param>
        /// <returns>
        /// 置き換えられた場合はtrue/それ以外はfalse
        /// </returns>
        public bool ReplacePlaylistIcon(string playlistName, int iconIndex)
        {
            TreeNode node = null;
            for (int i = 0; i < Nodes.Count; i++)
            {
                node = Nodes[i];
                // Matches on display text, not key, and only the first matching playlist node
                // changes; the all-songs node is excluded by its key.
                if (IsPlaylistNode(node) && node.Text == playlistName)
                {
                    node.ImageIndex = iconIndex;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// プレイリストで同じ名前が無いかチェック
        /// </summary>
        /// <param name="checkPlaylistName">プレイリスト名</param>
        /// <returns>
        /// すでに同じ名前がある場合はtrue/同じ名前がない場合はfalse
        /// </returns>
        public bool IsSamePlaylistName(string checkPlaylistName)
        {
            // An empty name is rejected with the same exception as null.
            if (string.IsNullOrEmpty(checkPlaylistName))
            {
                throw new ArgumentNullException("checkPlaylistName");
            }
            TreeNode node = null;
            for (int i = 0; i < Nodes.Count; ++i)
            {
                node = Nodes[i];
                // Every node showing the all-songs text is skipped, so checking that text itself
                // always returns false; the comparison is ordinal and case-sensitive.
                if (node.Text != _allSongNodeText)
                {
                    if (node.Text == checkPlaylistName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ノードがプレイリストの表示ノードかどうか
        /// </summary>
        /// <returns>
        /// プレイリストの表示ノードならtrue/それ以外はfalse
        /// </returns>
        public bool IsPlaylistNode(TreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // Classification is by Name only: any node whose key differs from the all-songs key
            // counts as a playlist, whatever its text.
            if (node.Name != _allSongNodeKey)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 表示ノードの表示テキストの編集準備
        /// </summary>
        /// <returns>
        /// 表示が編集状態になった場合はtrue/それ以外はfalse
        /// </returns>
        public bool BeginLabelEdit()
        {
            // LabelEdit stays switched on even when no edit starts, as with nothing selected or
            // the all-songs node selected.
            LabelEdit = true;
            TreeNode node = SelectedNode;
            if (node != null && IsPlaylistNode(node))
            {
                node.BeginEdit();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 現在のプレイリスト表示ノードを取得
        /// </summary>
        public TreeNode SelectedPlaylistNode
        {
            get
            {
                TreeNode node = SelectedNode;
                // Returns null both when nothing is selected and when the all-songs node is
                // selected.
                if (node != null && IsPlaylistNode(node))
                {
                    return node;
                }
                return null;
            }
        }

        /// <summary>
        /// 現在のプレイリスト表示ノードのインデックス
        /// </summary>
        public int SelectedNodeIndex
        {
            get
            {
                int index = -1;
                TreeNode node = SelectedNode;
                if (node != null)
                {
                    // Index among the node's siblings, which for these root nodes is its position
                    // in Nodes; the getter returns -1 when nothing is selected.
                    index = node.Index;
                }
                return index;
            }
            set
            {
                if (Nodes.Count > 0)
                {
                    TreeNode node = null;

                    // Indexes past the end clamp to the last node: with three nodes, value 5
                    // selects Nodes[2]; with no nodes the setter does nothing.
                    if (Nodes.Count > value)
                    {
                        node = Nodes[value];
                    }
                    else
                    {
                        node = Nodes[Nodes.Count - 1];
                    }
                    SelectedNode = node;
                }
            }
        }

        /// <summary>
        /// 「すべての曲」の表示ノードを選択する
        /// </summary>
        public void SelectAllSongsNode()
        {
            // Looks the node up by key; if no node has that key the indexer yields null and the
            // selection is cleared.
            SelectedNode = Nodes[_allSongNodeKey];
        }

        /// <summary>
        /// プレイリスト名でプレイリストの表示を選択する
        /// </summary>
        /// <param name="playlistName">プレイリスト名</param>
        /// <returns>
        /// 指定したプレイリストに選択できた場合はtrue/それ以外はfalse
        /// </returns>
        public bool SelectPlaylist(string playlistName)
        {
            var result = false;
            if (string.IsNullOrEmpty(playlistName))
            {
                // An empty name selects index 0, normally the all-songs node, and reports success
                // even when the list is empty.
                SelectedNodeIndex = 0;
                result = true;
            }
            else
            {
                TreeNode node = null;
                for (int i=0; i< Nodes.Count;i++)
                {
                    node = Nodes[i];
                    // Text matching includes the all-songs node, and the first match wins.
                    if (node.Text == playlistName)
                    {
                        SelectedNodeIndex = node.Index;
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// プレイリストのノードの付加情報で、プレイリストを選択する
        /// </summary>
        /// <param name="tagInfo">プレイリストの付加情報</param>
        /// <returns>
        /// 指定したプレイリストに選択できた場合はtrue/それ以外はfalse
        /// </returns>
        public bool SelectPlaylistByTag(string tagInfo)
        {
            var result = false;
            if (string.IsNullOrEmpty(tagInfo))
            {
                // An empty tag behaves as an empty name does in SelectPlaylist.
                SelectedNodeIndex = 0;
                result = true;
            }
            else
            {
                TreeNode node = null;
                for (int i = 0; i < Nodes.Count; i++)
                {
                    node = Nodes[i];
                    if (node.Tag != null)
                    {
                        // Every non-null Tag is cast to string, so this search expects string
                        // tags; nodes added with a null tag are skipped.
                        if ((string)node.Tag == tagInfo)
                        {
                            SelectedNodeIndex = node.Index;
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// プレイリスト表示の更新開始状態にする
        /// </summary>
        public void BeginUpdateTargetTreeView()
        {
            _beginUpdating = true;
        }

        /// <summary>
        /// プレイリスト表示の更新終了状態にする
        /// </summary>
        public void EndUpdateTargetTreeView()
        {
            _beginUpdating = false;
        }

        /// <summary>
        /// プレイリスト表示の更新中の状態
        /// </summary>
        [Browsable(false)]
        public bool IsNowUpdating
        {
            get { return _beginUpdating; }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Rows are drawn before base.OnPaint raises the Paint event, so Paint subscribers draw
            // on top of them.
            DrawDisplayedItem(pe.Graphics);
            base.OnPaint(pe);
        }

        /// <summary>
        /// 描画可能な表示ノードを描画します
        /// </summary>
        /// <param name="g">グラフィック情報</param>
        private void DrawDisplayedItem(Graphics g)
        {
            // y is the top of the current row; rows are taken to be ItemHeight tall, starting at
            // the client top with TopNode.
            Int32 y = 0;

            // Walks siblings from TopNode through NextNode, so only root-level nodes are visited,
            // matching this flat list.
            TreeNode node = TopNode;
            if (node != null)
            {
                do
                {
                    Rectangle rectTemp = new Rectangle(0, y, this.ClientSize.Width, this.ItemHeight);
                    TreeNodeStates state = TreeNodeStates.Default;
                    if (this.Focused)
                    {
                        // Focused reflects the control's focus, so it is set on every row while
                        // the control has focus; OwnerDrawNode uses it only on the selected row.
                        state |= TreeNodeStates.Focused;
                    }
                    // Hot needs both the drag flag and a matching index, so clearing either one
                    // removes the highlight.
                    if (node.Index.Equals(_dragPos) && _dragEnter)
                    {
                        state |= TreeNodeStates.Hot;
                    }
                    if (node.IsSelected)
                    {
                        state |= TreeNodeStates.Selected;
                    }

                    //--- ノードの描画
                    DrawTreeNodeEventArgs e = new DrawTreeNodeEventArgs(g, node, rectTemp, state);
                    // Nodes with zero-width bounds are skipped.
                    if (e.Node.Bounds.Width > 0)
                    {
                        this.OwnerDrawNode(e);
                    }

                    y += this.ItemHeight;
                    // Stops one row past the client height: with height 100 and ItemHeight 20,
                    // rows start at y = 0, 20, ... 120, seven rows, then y reaches 140 and the
                    // loop ends.
                    if (y > this.ClientSize.Height + this.ItemHeight)
                    {
                        break;
                    }
                    node = node.NextNode;
                } while (node != null);
            }
        }

        /// <summary>
        /// ノードを描画します
        /// </summary>
        /// <param name="e">描画範囲情報</param>
        private void OwnerDrawNode(DrawTreeNodeEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            //--- アイコンの情報が無い場合は処理しない
            if (this.ImageList == null || _iconImageList == null || _iconImageList.Items.Count == 0)
            {
                // Without the base image list or any icons, the row gets nothing at all, not even
                // its background or text.
                return;
            }

            //--- ノードのインデックスが -1 は
            //--- ツリービューにノードを追加していると判断する
            if (e.Node.Index >= 0 && e.Node.Index < Nodes.Count)
            {
                //--- 表示アイコンを取得する
                int iconIndex = e.Node.ImageIndex;
                // ImageIndex is used directly as a position in IconImageList, so every node's icon
                // index must refer to one of its items.
                Image icon = _iconImageList.Items[iconIndex].IconImage;
                //--- アイコンを描画する矩形を求める
                Rectangle bounds = e.Bounds;
                // Centers the icon vertically: with ItemHeight 20 and a 16-pixel icon, yy = top +
                // 10 - 8 = top + 2.
                int yy = bounds.Top + this.ItemHeight / 2 - _iconSize.Height / 2;
                if (drawStartTextX == System.Int32.MaxValue)
                {
                    // Captured from the first node painted and never reset; root nodes share this
                    // Left, so their icons start at x = 0 while text starts at the node's Left.
                    drawStartTextX = e.Node.Bounds.Left;
                }
                Rectangle iconBounds = new Rectangle(e.Node.Bounds.Left - drawStartTextX, yy, _iconSize.Width, _iconSize.Height);

                //--- テキストを描画するサイズを求める
                SizeF strSize = e.Graphics.MeasureString(e.Node.Text, this.Font);
                // The text box is the measured width plus 100 but never narrower than the control:
                // text 60 wide in a 200-wide control gives 200, text 300 wide gives 400.
                int w = (int)strSize.Width + 100;
                if (w < this.Width)
                {
                    w = this.Width;
                }
                //--- ノードの描画
                Rectangle bounds2 = e.Node.Bounds;
                Rectangle textBounds = new Rectangle(bounds2.Left, e.Bounds.Top, w, e.Bounds.Height);
                Color drawForeColor = this.ForeColor;
                //--- ハイライト？
                if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                {
                    if (this.SelectedTreeView)
                    {
                        if ((e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused)
                        {
                            //--- ハイライト表示状態でフォーカを持っている場合
                            using (LinearGradientBrush brush = new LinearGradientBrush(e.Bounds, _gradientColorStart, _gradientColorEnd, _gradientMode))
                            {
                                e.Graphics.FillRectangle(brush, e.Bounds);
                            }
                            //--- 文字色：白
                            drawForeColor = Color.White;
                        }
                        else
                        {
                            //--- ハイライト表示状態でフォーカスを持っていない場合
                            using (Brush brush = new LinearGradientBrush(e.Bounds, Color.LightGray, Color.WhiteSmoke, this.GradMode))
                            {
                                e.Graphics.FillRectangle(brush, e.Bounds);
                            }
                            //--- 文字色：黒
                            drawForeColor = Color.Black;
                        }
                    }
                    else if ((e.State & TreeNodeStates.Hot) == TreeNodeStates.Hot)
                    {
                        //--- ドラッグアンドドロップでのポインタの下のノード
                        using (Brush brush = new SolidBrush(Color.FromArgb(224, 231, 238)))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                        }
                    }
                    else
                    {
                        //--- ハイライトされているが表示状態でない場合
                        using (Brush brush = new LinearGradientBrush(e.Bounds, Color.LightGray, Color.WhiteSmoke, this.GradMode))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                        }
                    }
                }
                else
                {
                    if ((e.State & TreeNodeStates.Hot) == TreeNodeStates.Hot)
                    {
                        //--- ドラッグアンドドロップでのポインタの下のノード
                        using (Brush brush = new SolidBrush(Color.FromArgb(224, 231, 238)))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                        }
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(this.BackColor))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                        }
                    }
                }

                //--- 非活性状態？
                if (this.Enabled.Equals(false))
                {
                    //--- 文字色：灰色
                    drawForeColor = Color.Gray;
                }

                //--- アイコンの描画
                if (icon != null)
                {
                    e.Graphics.DrawImage(icon, iconBounds);
                }
                //--- テキストの描画
                if (e.Node.IsEditing == false)
                {
                    //--- 行の中央に揃える
                    const TextFormatFlags textFlags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
                    //--- テキストの描画
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, this.Font, textBounds, drawForeColor, textFlags);
                }
            }
        }

        [Browsable(false)]
        public string AllSongNodeText
        {
            get { return _allSongNodeText; }
        }

        [
        Category("グラデーション表示"),
        Description("ハイライト表示で使用するグラデーションの開始色を指定します。")
        ]
        public Color GradColorStart
        {
            get { return _gradientColorStart; }
            // Read only at paint time and setting it does not invalidate, so the change appears at
            // the next redraw; the same holds for the end color and direction.
            set { _gradientColorStart = value; }
        }

        [
        Category("グラデーション表示"),
        Description("ハイライト表示で使用するグラデーションの終了色を指定します。")
        ]
        public Color GradColorEnd
        {
            get { return _gradientColorEnd; }
            set { _gradientColorEnd = value; }
        }

        [
        Category("グラデーション表示"),
        Description("ハイライト表示で使用するグラデーションの方向を指定します。")
        ]
        public LinearGradientMode GradMode
        {
            get { return _gradientMode; }
            set { _gradientMode = value; }
        }

        [
        Category("ドラッグドロップ"),
        Description("ドラッグドロップでエクスプローラからのファイルのドロップの許可を指定します。")
        ]
        public bool AllowFileDrop
        {
            get { return _allowFileDrop; }
            // Read only in OnDragEnter and OnDragOver, so a change made during a drag affects the
            // next of those calls.
            set { _allowFileDrop = value; }
        }

        //--- アイコンの情報
        [
        Category("アイコンイメージリスト"),
        Description("アイコン用イメージリストを取得/設定します。")
        ]
        public IxdavoImgaeList IconImageList
        {
            get
            {
                // Lazily creates an empty list, so the getter never returns null; assigning null
                // through the setter makes OwnerDrawNode skip every row.
                if (_iconImageList == null)
                {
                    _iconImageList = new IxdavoImgaeList();
                }
                return _iconImageList;
            }
            set
            {
                _iconImageList = value;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseDownNode = GetNodeAt(e.Location);
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The node pressed is the one dragged. Mono raises ItemDrag with the node under the
        /// pointer at the first move it handles past the drag threshold, which is the next node
        /// when the press was slow to be handled (the tree taking the focus) and the mouse moved on.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            // The original button is kept, and only the item is replaced, and only when a node was
            // under the press.
            base.OnItemDrag(_mouseDownNode != null ? new ItemDragEventArgs(e.Button, _mouseDownNode) : e);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            //---ドラグされている情報が、アイテム入力情報のファイルドロップを許可しているか
            if (drgevent.Data.GetDataPresent("KMM_SONG_ID") ||
                (drgevent.Data.GetDataPresent(DataFormats.FileDrop) && AllowFileDrop) ||
                (drgevent.Data.GetDataPresent("SOLBETOR_LIBRARY_KEYWORD") ||
                    drgevent.Data.GetDataPresent("SOLBETOR_ARTIST_NAME") ||
                    drgevent.Data.GetDataPresent("SOLBETOR_ALBUM_NAME")))
            {
                //---アイテム入力情報を受け入れるコントロールにマウスポインタがドラグしてきている
                _dragEnter = true;
                this.Invalidate();
            }
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(System.EventArgs e)
        {
            //--- アイテム入力情報を受け入れるコントロールからマウスポインタがドラグして出て行った
            _dragEnter = false;
            // A repaint is needed only if a row was highlighted; otherwise no Hot row is on
            // screen.
            if (_dragPos != -1)
            {
                //--- ドラグしてきているアイテムが無い状態にする
                //--- ドラグしてきているアイテムの位置
                _dragPos = -1;
                //--- ドラグしてきているアイテムの最終位置
                _dragPosOld = -1;
                this.Invalidate();

            }
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Only drags accepted by OnDragEnter are tracked.
            if (_dragEnter)
            {
                //--- ドラグしてきているアイテムの最終位置を保存
                _dragPosOld = _dragPos;

                // Drag coordinates arrive in screen space, so they are converted to client space
                // before the hit test.
                var ht = HitTest(this.PointToClient(new Point(drgevent.X, drgevent.Y)));
                if (ht.Node != null)
                { 
                    //--- ドラグされている情報が、アイテム入力情報のファイルドロップを許可しているか
                    if (drgevent.Data.GetDataPresent(DataFormats.FileDrop) == true && AllowFileDrop)
                    {
                        //--- ドラグしてきているアイテムの位置(必ず先頭のノードに許可)
                        //---「すべての曲」の先頭ノードだけ許可
                        if(ht.Node.Index == 0)
                        {
                            _dragPos = ht.Node.Index;
                        }
                        else
                        {
                            _dragPos = -1;
                        }
                    }
                    else
                    {
                        //---「すべての曲」から、自分自身のノードは許可しない
                        if(ht.Node.Index == 0 && AllowFileDrop)
                        {
                             _dragPos = -1;
                        }
                        else if (ht.Node.Index != _dragPos)
                        {
                            _dragPos = ht.Node.Index; //--- ドラグしてきているアイテムの位置
                        }
                    }
                }
                else
                {
                    // Hovering outside every node clears the highlight.
                    _dragPos = -1; //--- ドラグしてきているアイテムの位置
                }

                // Repaints only when the hovered row changed, not on every DragOver.
                if (_dragPosOld != _dragPos)
                {
                    //--- ドラグしてきているアイテムの位置の変更
                    //--- マウス ドラグ
                    DragHelper.ImageList_DragShowNolock(false);

                    if (ht.Node != null)
                    {
                        ht.Node.EnsureVisible();
                    }
                    this.Refresh();
                    DragHelper.ImageList_DragShowNolock(true);
                }
            }

            base.OnDragOver(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            //--- アイテムがドロップされた
            //--- アイテム入力情報を受け入れるコントロールからマウスポインタがドラグして出て行った
            _dragEnter = false;
            // Same reset as OnDragLeave; it happens before base.OnDragDrop raises DragDrop, so the
            // highlight is already gone when handlers run.
            if (_dragPos != -1)
            {
                //--- ドラグしてきているアイテムが無い状態にする
                //--- ドラグしてきているアイテムの位置
                _dragPos = -1;
                //--- ドラグしてきているアイテムの最終位置
                _dragPosOld = -1;
                this.Invalidate();
            }
            base.OnDragDrop(drgevent);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード 

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // IxdavoTreeView
            // 
            this.AllowDrop = true;
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.FullRowSelect = true;
            this.ItemHeight = 20;
            this.LineColor = System.Drawing.Color.Black;
            this.ShowLines = false;
            this.ShowPlusMinus = false;
            this.ShowRootLines = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
