/*
 * Picture box for album art that turns drag-and-drop, an open-file dialog, clipboard paste and a
 * delete menu into one path. Each source ends in SetAlbumArt, which assigns the AlbumArt property
 * (image, cursor, default background, changed flag) and then raises AlbumArtChange.
 * StaticFunctions decides which files qualify by their extension and by the drag payload. Both
 * load paths decode the file through a FileStream and copy it into a new Bitmap. A left click on a
 * control that holds an image opens the nested AlbumArtForm, a single shared window that is
 * rebuilt after it is closed, and the context menu enables Paste, Copy and Delete from the
 * clipboard contents and the current image each time it opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// ｱﾙﾊﾞﾑｱｰﾄ表示用ピクチャボックス
    /// </summary>
    public partial class IxdavoAlbumArtPictureBox : Zalnodor.Controls.IxdavoHighQualityPictureBox
    {
        #region "フィールド変数"
        /// <summary>
        /// Every assignment to AlbumArt sets this to true, including null and including loads made
        /// through SetAlbumArt; nothing in this class resets it, so callers clear it through
        /// IsAlbumArtChanged.
        /// </summary>
        private bool _isAlbumArtChanged;
        /// <summary>
        /// Used as the title of the enlarged window when the control is clicked; it may be null.
        /// </summary>
        private string _caption;
        #endregion

        #region "プロパティ"
        /// <summary>
        /// アルバムアートがユーザーの操作により変更されているかどうかを判定します。
        /// </summary>
        /// <returns>変更されているならTrue</returns>
        public bool IsAlbumArtChanged
        {
            get { return _isAlbumArtChanged; }
            set { _isAlbumArtChanged = value; }
        }
        /// <summary>
        /// アルバムアートウィンドウのキャプションを取得、設定します
        /// </summary>
        /// <value>キャプション</value>
        /// <returns>キャプション</returns>
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        /// <summary>
        /// アルバムアートを取得、設定します。
        /// </summary>
        /// <value>アルバムアート</value>
        /// <returns>アルバムアート</returns>
        public Image AlbumArt
        {
            // The album art lives only in the base Image property; there is no separate field for
            // it.
            get { return this.Image; }
            set
            {
                // Image is assigned first, then the cursor and background are chosen from whether
                // the new value is null.
                this.Image = value;

                if (value == null)
                {
                    // アルバムアートがない時はデフォルト画像を表示し、クリックでもウィンドウを表示しない。
                    this.Cursor = Cursors.Default;
                    // The default picture is read from this control's resources under the same key
                    // the designer applies to $this, so it is reloaded from resources each time
                    // the art is cleared.
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxdavoAlbumArtPictureBox));
                    this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
                }
                else
                {
                    // アルバムアートがある時はクリックでウィンドウを表示させるためにカーソルを変更。
                    this.Cursor = Cursors.Hand;
                    // Removing the background keeps the default picture from appearing behind the
                    // album art.
                    this.BackgroundImage = null;
                }

                //画像が変更されたのでユーザー変更フラグon
                _isAlbumArtChanged = true;
            }
        }
        #endregion

        #region "アルバムアートの変更イベントハンドラ"
        /// <summary>
        /// アルバムアートの変更イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントを発したオブジェクト</param>
        /// <param name="e">イベントの引数</param>
        /// <remarks>
        /// アルバムアートの変更イベントで使用するデリゲートです。
        /// </remarks>
        public delegate void AlbumArtChangeEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Backing delegate for AlbumArtChange; the explicit add and remove accessors combine
        /// handlers on it, and OnAlbumArtChange invokes it.
        /// </summary>
        private AlbumArtChangeEventHandler _albumArtChange;

        /// <summary>
        /// アルバムアートの変更を通知します。
        /// </summary>
        [
        Category("アクション"),
        Description("アルバムアートの変更を通知します。")]
        public event AlbumArtChangeEventHandler AlbumArtChange
        {
            add { _albumArtChange += value; }
            remove { _albumArtChange -= value; }
        }
        #endregion

        #region "アルバムアート操作関連処理の静的関数"
        /// <summary>
        /// ファイルの静的関数クラスです
        /// </summary>
        public static class StaticFunctions
        {
            #region 静的定数
            /// <summary>
            /// Accepted extensions are stored lower-case with the leading dot, the form that
            /// Path.GetExtension returns once lowered.
            /// </summary>
            private const string Jpg = ".jpg";
            private const string Jpeg = ".jpeg";
            private const string Bitmap = ".bmp";
            private const string PNG = ".png";
            #endregion
            #region "ファイルの拡張子をチェックします"

            /// <summary>
            /// アルバムアートに設定可能な拡張子かどうか判定します。
            /// </summary>
            /// <param name="extension">拡張子</param>
            /// <returns>設定可能ならTrue</returns>
            public static bool IsAcceptedAlbumArtImageFileExtension(string extension)
            {
                // Each comparison lowers the input, so ".JPG" and ".Png" pass; an extension
                // without the dot such as "jpg", or the empty string returned for a name with no
                // extension, gives false.
                if (extension.ToLower().Equals(Jpeg) || extension.ToLower().Equals(Bitmap) || extension.ToLower().Equals(Jpg) || extension.ToLower().Equals(PNG))
                {
                    return true;
                }
                return false;
            }
            #endregion

            #region "ドラッグ情報からファイルパスを取得します"

            /// <summary>
            /// ドラッグ情報から設定可能なアルバムアートの画像ファイルパスを取得します。
            /// </summary>
            /// <param name="e">ドラッグ情報</param>
            /// <returns>設定可能なファイルパス、設定不可ならnullが返されます。</returns>
            public static string GetAcceptedAlbumArtImageFile(System.Windows.Forms.DragEventArgs e)
            {
                // Returns null unless the drag offers Copy, carries file-drop data, lists exactly
                // one path and that path has an accepted extension.
                string filePath = null;
                // The Copy bit is tested because AlbumArtDragEnter answers with Copy, so the drag
                // source must allow that effect.
                if ((e.AllowedEffect & System.Windows.Forms.DragDropEffects.Copy) != 0 && e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
                {
                    string[] paths = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                    // Two or more files are rejected together even if each is an image, so a
                    // multi-file drag gets the no-drop answer.
                    if (paths != null && paths.Length == 1)
                    {
                        string fileExt = Path.GetExtension(paths[0]).ToLower();
                        if (IsAcceptedAlbumArtImageFileExtension(fileExt))
                        {
                            // Only the extension is checked here; whether the file really decodes
                            // is found out later by the loaders.
                            filePath = paths[0];
                        }
                    }
                }

                return filePath;
            }
            #endregion
        }
        #endregion

        #region "アルバムアートのベースコントロールの内容表示を行うForm"

        /// <summary>
        /// ｱﾙﾊﾞﾑｱｰﾄ拡大用ｳｨﾝﾄﾞｳ
        /// </summary>
        public class AlbumArtForm : System.Windows.Forms.Form
        {
            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && components != null) {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Windows Form Designer generated code

            /// <summary>
            /// This method is required for Windows Forms designer support.
            /// Do not change the method contents inside the source code editor. The Forms designer might
            /// not be able to load this method if it was changed manually.
            /// </summary>
            private void InitializeComponent()
            {
                this.picture = new System.Windows.Forms.PictureBox();
                ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
                this.SuspendLayout();
                //' picture
                this.picture.Dock = System.Windows.Forms.DockStyle.Fill;
                this.picture.Location = new System.Drawing.Point(0, 0);
                this.picture.Margin = new System.Windows.Forms.Padding(0);
                this.picture.MaximumSize = new System.Drawing.Size(600, 600);
                this.picture.Name = "picture";
                this.picture.Size = new System.Drawing.Size(101, 101);
                this.picture.SizeMode = PictureBoxSizeMode.AutoSize;
                this.picture.TabIndex = 0;
                this.picture.TabStop = false;
                //' AlbumArtForm
                this.AutoScaleMode = AutoScaleMode.Inherit;
                this.AutoSize = true;
                this.BackColor = System.Drawing.SystemColors.AppWorkspace;
                this.BackgroundImageLayout = ImageLayout.Center;
                this.ClientSize = new System.Drawing.Size(101, 101);
                this.Controls.Add(this.picture);
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.Name = "AlbumArtForm";
                this.ShowInTaskbar = false;
                this.ShowIcon = false;
                this.Text = "AlbumArtForm";
                ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
                this.ResumeLayout(false);
                this.PerformLayout();
            }

            #endregion

            private System.ComponentModel.IContainer components;

            /// <summary>
            /// アルバムアートを表示するピクチャクラス
            /// </summary>
            private System.Windows.Forms.PictureBox picture;

            public AlbumArtForm()
            {
                InitializeComponent();
            }

            #region "ウィンドウシングルトン"
            /// <summary>
            /// Shared across all album art controls, so there is at most one enlargement window at
            /// a time; its FormClosed handler clears this field.
            /// </summary>
            private static AlbumArtForm _Singleton;
            /// <summary>
            /// アルバムアートウィンドウを初期化し、画面に表示します
            /// </summary>
            /// <param name="owner">親</param>
            /// <param name="title">ウィンドウタイトル</param>
            /// <param name="img">アルバムアート</param>
            public static void ShowImage(System.Windows.Forms.Form owner, string title, Image img)
            {
                // Owner is reassigned on every call, so the window stays with the form that hosts
                // the control clicked last.
                Window.Owner = owner;
                Window.Text = title;
                //前回との差が出ないように
                Window.picture.Image = null;
                // Restores the normal-state bounds before the form auto-sizes to the new image.
                Window.Bounds = Window.RestoreBounds;
                Window.Show();
                // AutoSize makes the picture take the image's size, limited by its 600 by 600
                // MaximumSize, and the checks below compare the result with the image.
                Window.picture.SizeMode = PictureBoxSizeMode.AutoSize;
                Window.picture.Image = img;
                // Worked case: a 1000 by 800 image leaves the picture smaller than the image, so
                // the sizes differ and Zoom scales it into the box; an image that fits exactly
                // keeps AutoSize; CenterImage is chosen only when the picture ends up larger than
                // the image in both directions. img must not be null because its Width is read.
                if (img.Width < Window.picture.Width && img.Height < Window.picture.Height)
                {
                    Window.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                }
                else if (Window.picture.Width != img.Width || Window.picture.Height != img.Height)
                {
                    Window.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                }
                Window.Show();
            }
            /// <summary>
            /// 内部で保持するアルバムアートウィンドウを取得します。
            /// インスタンスが無い場合は生成されます。 
            /// </summary>
            private static AlbumArtForm Window
            {
                get
                {
                    // A form shown modelessly is disposed when it is closed, so IsDisposed is
                    // checked as well as null before the form is reused.
                    if (_Singleton == null || _Singleton.IsDisposed)
                    {
                        _Singleton = new AlbumArtForm();
                        // Clearing the field on close makes the next ShowImage build a fresh form
                        // with default state.
                        _Singleton.FormClosed += (sender, arg) => { _Singleton = null; };
                    }


                    return _Singleton;
                }
            }
            #endregion
        }

        #endregion

        #region "ファイルのドラッグアンドドロップ、フォルダから選択時処理"
        /// <summary>
        /// 無効なファイルが指定された時のダイアログを表示します
        /// </summary>
        /// <param name="message">無効なファイル時のダイアログメッセージ</param>
        /// <param name="filePath">識別対象のファイルパス</param>
        private void ShowCautionMessageBox(string message, string filePath)
        {
            // message is a composite format string: {0} receives the file path, and any other
            // brace must be doubled or string.Format throws FormatException. The box uses the
            // application's product name as its caption and the Hand icon.
            System.Windows.Forms.MessageBox.Show(string.Format(message, filePath), System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        }

        /// <summary>
        /// AlbumArt上にドラッグされた時の処理を行います。
        /// </summary>
        /// <param name="e">ドラッグイベント引数</param>
        /// <returns>設定可能ならCopy以外はNone</returns>
        /// <remarks>このメソッドは、親コントロールのOnDragEnter()をオーバーライドした上で、実際の処理をこのメソッドを使用すると実装しやすくなります。</remarks>
        public System.Windows.Forms.DragDropEffects AlbumArtDragEnter(System.Windows.Forms.DragEventArgs e)
        {
            // The answer is Copy when the drag holds exactly one acceptable image file and None
            // otherwise; the file is not opened at this point.
            if (StaticFunctions.GetAcceptedAlbumArtImageFile(e) != null)
            {
                return System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                return System.Windows.Forms.DragDropEffects.None;
            }
        }

        /// <summary>
        /// AlbumArt上にファイルがドロップされた時の処理を行います。
        /// </summary>
        /// <param name="e">ドラッグイベント引数</param>
        /// <param name="message">AlbumArtで扱えないファイルが混じっていた時にダイアログをだすメッセージ</param>
        /// <returns>有効なAlbumArt用ファイルパスが戻ります。無ければnullが戻ります。</returns>
        public string AlbumArtDragDrop(System.Windows.Forms.DragEventArgs e, string message)
        {
            // Returns the accepted path after the image has been set. It returns null when the
            // drag has no acceptable file or the file fails to load, and in the failure case the
            // caution box is shown first.
            string filePath = StaticFunctions.GetAcceptedAlbumArtImageFile(e);
            if (filePath != null)
            {
                //ストリームでAlbumArtを取得
                Image img = null;
                try
                {
                    Bitmap orgImg = null;
                    // The file is opened read-only and closed as soon as the image has been
                    // copied.
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        // The cast throws for an image that is not a Bitmap, and FromStream throws
                        // for content that is not an image despite its extension; both cases land
                        // in the catch below.
                        orgImg = (Bitmap)Bitmap.FromStream(fs);

                        // GDI+ needs the source stream for the life of an image read from it.
                        // Copying into a new Bitmap while it is open lets the stream be closed.
                        img = new Bitmap(orgImg);
                    }
                }
                catch
                {
                    //AlbumArt用に取れなかったり例外が起こったファイルは未サポートメッセージを表示。
                    this.ShowCautionMessageBox(message, filePath);
                    // Clearing the path makes the caller see the same null as for a rejected drag.
                    filePath = null;
                }
                // img stays null only when the load failed, so a failed drop leaves the current
                // art and the changed flag untouched.
                if (img != null)
                {
                    this.SetAlbumArt(img);
                }
            }
            return filePath;
        }
        #endregion

        #region "アルバムアート選択ファイルダイアログ"
        /// <summary>
        /// AlbumArtのOpenFileDialogを表示します。
        /// </summary>
        /// <param name="title">OpenFileDialogのタイトル</param>
        /// <param name="filter">OpenFileDialogのフィルター</param>
        /// <param name="message">無効なAlbumArt用に設定されたファイルが選択された時に表示するメッセージ</param>
        /// <returns>最後に選択されたファイルパスが戻ります。</returns>
        public string OpenAlbumArtFileDialog(string title, string filter, string message)
        {
            // Keeps showing the dialog until a file loads or the user cancels. The result is the
            // last path selected, so it is null only when the first dialog is cancelled; after a
            // rejected file followed by Cancel, it is that rejected path.
            string filePath = null;

            //OpenFileDialogの表示
            this.openFileDialogAlbumArt.Filter = filter;
            this.openFileDialogAlbumArt.Title = title;

            // The loop runs while ret is true and stops on a successful load or on Cancel; the
            // file name is cleared beforehand so the dialog does not open on the designer's
            // placeholder name.
            bool ret = true;
            //ファイルが受け入れられないならファイルを再度選択させる
            this.openFileDialogAlbumArt.FileName = null;
            while (ret)
            {
                //OpenFileDialogの選択
                if (this.openFileDialogAlbumArt.ShowDialog(this.TopLevelControl).Equals(System.Windows.Forms.DialogResult.OK))
                {
                    //AlbumArtの表示
                    Image img = null;

                    filePath = this.openFileDialogAlbumArt.FileName;
                    //拡張子のチェック
                    string fileExt = Path.GetExtension(filePath).ToLower();
                    // A wrong extension shows the message and leaves ret true, so the dialog opens
                    // again.
                    if (StaticFunctions.IsAcceptedAlbumArtImageFileExtension(fileExt) == false)
                    {
                        //無効な拡張子の場合はメッセージを表示してダイアログに戻す
                        this.ShowCautionMessageBox(message, filePath);
                    }
                    else
                    {
                        //ストリームでAlbumArtを取得
                        try
                        {
                            Bitmap orgImg = null;
                            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                            {
                                // Decoded exactly as in AlbumArtDragDrop, so both paths accept and
                                // reject the same files.
                                orgImg = (Bitmap)Bitmap.FromStream(fs);
                                img = new Bitmap(orgImg);
                            }
                        }
                        catch
                        {
                            //AlbumArt用に取れなかったり例外が起こったファイルは未サポートメッセージを表示。
                            this.ShowCautionMessageBox(message, filePath);
                            // continue returns to the dialog with ret still true instead of
                            // leaving the method.
                            continue;
                        }

                        if (img != null)
                        {
                            //表示
                            this.SetAlbumArt(img);
                         }
                        // Reached only after a successful load, which ends the loop with filePath
                        // holding the loaded file.
                        ret = false;
                    }
                }
                else
                {
                    //キャンセルボタンが押されるとループから抜ける
                    ret = false;
                }
            }

            return filePath;
        }

        #endregion

        #region "ハンドラ"
        /// <summary>
        /// ユーザーコントロールを初期化するハンドラ
        /// </summary>
        public IxdavoAlbumArtPictureBox()
        {
            // The context menu and its Click and Opening handlers are attached here in code, after
            // InitializeComponent has created the menu items.
            InitializeComponent();
            // ユーザーコントロールを編集時のビヘイビア
            this.ContextMenuStrip = this.contextMenuAlbumArt;

            this.contextMenuAlbumArt_Copy.Click += new System.EventHandler(this.contextMenuAlbumArt_Copy_Click);
            this.contextMenuAlbumArt_Delete.Click += new System.EventHandler(this.contextMenuAlbumArt_Delete_Click);
            this.contextMenuAlbumArt_Paste.Click += new System.EventHandler(this.contextMenuAlbumArt_Paste_Click);
            // Opening runs before every display of the menu, so the item states are recomputed
            // from the clipboard and the image each time.
            this.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
        }

        #region "アルバムアート関係メソッド"
        /// <summary>
        /// アルバムアートの表示処理を行います。
        /// </summary>
        /// <param name="albumArt">表示するアルバムアート</param>
        public void SetAlbumArt(Image albumArt)
        {
            // The setter runs before the event, so handlers already see the new image and
            // IsAlbumArtChanged set to true; a null argument clears the art and still raises the
            // event.
            this.AlbumArt = albumArt;
            OnAlbumArtChange(new EventArgs());
        }
        #endregion

        #region "ContextMenu関連のイベントハンドラ"
        /// <summary>
        /// ﾏｳｽﾎﾞﾀﾝｸﾘｯｸで表示する
        /// アルバムアート関連のﾒﾆｭｰが表示される前に処理する
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.IDataObject idata = System.Windows.Forms.Clipboard.GetDataObject();
            // Paste is enabled only for Bitmap-format data; a list of copied files does not
            // qualify.
            if (idata.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
            {
                //ペーストが出来る
                this.contextMenuAlbumArt.Items[this.contextMenuAlbumArt_Paste.Name].Enabled = true;
            }
            else
            {
                //できない
                this.contextMenuAlbumArt.Items[this.contextMenuAlbumArt_Paste.Name].Enabled = false;
            }

            //画像があるならﾒﾆｭｰを触れるように
            if (this.AlbumArt != null)
            {
                // Items are found by their Name strings, which match the names the designer
                // assigns to each menu item.
                this.contextMenuAlbumArt.Items[this.contextMenuAlbumArt_Copy.Name].Enabled = true;
                this.contextMenuAlbumArt.Items[this.contextMenuAlbumArt_Delete.Name].Enabled = true;
            }
            else
            {
                this.contextMenuAlbumArt.Items[this.contextMenuAlbumArt_Copy.Name].Enabled = false;
                this.contextMenuAlbumArt.Items[this.contextMenuAlbumArt_Delete.Name].Enabled = false;
            }
        }

        /// <summary>
        /// アルバムアートペーストの開始処理
        /// </summary>
        private void contextMenuAlbumArt_Paste_Click(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.IDataObject idata = System.Windows.Forms.Clipboard.GetDataObject();
            // The clipboard is checked again because it may have changed between opening the menu
            // and clicking Paste.
            if (idata.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
            {
                // The pasted image goes through SetAlbumArt, so it sets the changed flag and
                // raises AlbumArtChange just like a file load.
                this.SetAlbumArt((Image)idata.GetData(System.Windows.Forms.DataFormats.Bitmap));
            }
        }

        /// <summary>
        /// アルバムアート削除の処理
        /// </summary>
        private void contextMenuAlbumArt_Delete_Click(System.Object sender, System.EventArgs e)
        {
            // Clearing through SetAlbumArt shows the default background, resets the cursor, sets
            // the changed flag and raises AlbumArtChange.
            this.SetAlbumArt(null);
        }

        /// <summary>
        /// アルバムアート複製の処理
        /// </summary>
        private void contextMenuAlbumArt_Copy_Click(System.Object sender, System.EventArgs e)
        {
            if ((this.AlbumArt != null))
            {
                System.Windows.Forms.DataObject idata = new System.Windows.Forms.DataObject();
                // The current image object is placed on the clipboard in the Bitmap format, the
                // same format that Paste accepts.
                idata.SetData(System.Windows.Forms.DataFormats.Bitmap, this.AlbumArt);
                // false means the data is not left on the clipboard after the application exits.
                System.Windows.Forms.Clipboard.SetDataObject(idata, false);
            }
        }
        #endregion

        #region "コントロールのイベントハンドラ"
        /// <summary>
        /// ﾏｳｽがｸﾘｯｸされたので処理を行う
        /// </summary>
        private void IxdavoAlbumArtPictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //左ﾎﾞﾀﾝでクリックされ表示するAlbumArtが存在していないと動作しない
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left && this.AlbumArt != null)
            {
                //アルバムアートを新規ウィンドウに表示
                AlbumArtForm.ShowImage((System.Windows.Forms.Form)this.TopLevelControl, this._caption, this.AlbumArt);
            }
        }
        #endregion

        #region "変更イベント関係"
        /// <summary>
        /// AlbumArtChangeイベントを発生させます。
        /// </summary>
        /// <param name="e">イベントの引数</param>
        /// <remarks>
        /// アルバムアートのイベントを発生させるメソッドです
        /// </remarks>
        protected virtual void OnAlbumArtChange(EventArgs e)
        {
            // Nothing is raised when no handler is attached.
            if (_albumArtChange != null)
            {
                _albumArtChange(this, e);
            }
        }
        #endregion
        #endregion
    }
}
