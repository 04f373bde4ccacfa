/*
 * ToolStripSplitButton subclass that adds four designer-visible image properties for the normal,
 * pressed, hover and inactive looks. Each property only stores and returns its field, with no
 * validation and no repaint; apart from that, the class creates its designer container and
 * disposes it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 画面コントロールの一つ。ツールバー＞のボタンと、メニュー＞のボタンのような機能が使えます。
    /// </summary>
    public class IxdavoToolStripSpitButton : System.Windows.Forms.ToolStripSplitButton
    {

        #region field
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 各表示状態のボタンイメージ
        /// </summary>
        private System.Drawing.Image _normalButtonImage;
        /// <summary>
        /// Each image field starts null and is assigned only through its matching property below.
        /// </summary>
        private System.Drawing.Image _pressedButtonImage;
        private System.Drawing.Image _hoverButtonImgae;
        private System.Drawing.Image _inactiveButtonImage;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoToolStripSpitButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed before the base ToolStripSplitButton cleanup
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region property

        /// <summary>
        /// 表示Style-Normalで使用するイメージを取得、設定します。
        /// </summary>
        [Category("ボタンイメージ設定"),
        Description("通常ボタンイメージを指定します。")]
        public System.Drawing.Image NormalButtonImage
        {
            // Setting this property changes only the stored field; nothing in this class
            // invalidates or redraws the button.
            get { return _normalButtonImage; }
            set { _normalButtonImage = value; }
        }

        /// <summary>
        /// 表示Style-Pressedで使用するイメージを取得、設定します。
        /// </summary>
        [Category("ボタンイメージ設定"),
        Description("押下ボタンイメージを指定します。")]
        public System.Drawing.Image PressedButtonImage
        {
            // Listed under the same ボタンイメージ設定 category in the Properties window as the other three
            // images.
            get{return _pressedButtonImage;}
            set { _pressedButtonImage = value; }
        }
        /// <summary>
        /// 表示Style-Hoverで使用するイメージを取得、設定します。
        /// </summary>
        [Category("ボタンイメージ設定"),
        Description("Hoverボタンイメージを指定します。")]
        public System.Drawing.Image HoverButtonImage
        {
            get{return _hoverButtonImgae;}
            set{_hoverButtonImgae = value;}
        }
        /// <summary>
        /// 表示Style-Inactiveで使用するイメージを取得、設定します。
        /// </summary>
        [Category("ボタンイメージ設定"),
        Description("Inactiveボタンイメージを指定します。")]
        public System.Drawing.Image InactiveButtonImage
        {
            get{return _inactiveButtonImage;}
            set{_inactiveButtonImage = value;}
        }
        #endregion
    }
}
