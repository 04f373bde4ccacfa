namespace Zalnodor.Controls
{
    partial class IxdavoAlbumArtPictureBox
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxdavoAlbumArtPictureBox));
            this.openFileDialogAlbumArt = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuAlbumArt = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuAlbumArt_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuAlbumArt_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuAlbumArt_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuAlbumArt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // openFileDialogAlbumArt
            this.openFileDialogAlbumArt.FileName = "openFileDialog1";
            // contextMenuAlbumArt
            this.contextMenuAlbumArt.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuAlbumArt_Copy,
            this.contextMenuAlbumArt_Paste,
            this.toolStripSeparator1,
            this.contextMenuAlbumArt_Delete});
            this.contextMenuAlbumArt.Name = "contextMenuAlbumArt";
            resources.ApplyResources(this.contextMenuAlbumArt, "contextMenuAlbumArt");
            // contextMenuAlbumArt_Copy
            this.contextMenuAlbumArt_Copy.Name = "contextMenuAlbumArt_Copy";
            resources.ApplyResources(this.contextMenuAlbumArt_Copy, "contextMenuAlbumArt_Copy");
            // contextMenuAlbumArt_Paste
            this.contextMenuAlbumArt_Paste.Name = "contextMenuAlbumArt_Paste";
            resources.ApplyResources(this.contextMenuAlbumArt_Paste, "contextMenuAlbumArt_Paste");
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // contextMenuAlbumArt_Delete
            this.contextMenuAlbumArt_Delete.Name = "contextMenuAlbumArt_Delete";
            resources.ApplyResources(this.contextMenuAlbumArt_Delete, "contextMenuAlbumArt_Delete");
            // IxdavoAlbumArtPictureBox
            resources.ApplyResources(this, "$this");
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.IxdavoAlbumArtPictureBox_MouseClick);
            this.contextMenuAlbumArt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// アルバムアート操作ﾒﾆｭｰ
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuAlbumArt;
        /// <summary>アルバムアート複製ﾒﾆｭｰ</summary>
        private System.Windows.Forms.ToolStripMenuItem contextMenuAlbumArt_Copy;
        /// <summary>アルバムアートを貼り付けるﾒﾆｭｰ</summary>
        private System.Windows.Forms.ToolStripMenuItem contextMenuAlbumArt_Paste;
        /// <summary>ﾒﾆｭｰ同士を分けるｾﾊﾟﾚｰﾀ</summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>アルバムアートを削除するﾒﾆｭｰ</summary>
        private System.Windows.Forms.ToolStripMenuItem contextMenuAlbumArt_Delete;
        /// <summary>アルバムアート選択置用ﾌｧｲﾙﾀﾞｲｱﾛｸﾞ</summary>
        private System.Windows.Forms.OpenFileDialog openFileDialogAlbumArt;

        #endregion
    }
}
