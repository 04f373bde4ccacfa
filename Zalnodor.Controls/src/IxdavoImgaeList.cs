/*
 * Non-visual component that holds a list of named images, each an IxdavoImageItem pairing a Name
 * with an Image. Items is serialized by content, so the designer writes code that fills the
 * existing list rather than assigning a new one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// ボタンに表示するイメージリストコンポーネント
    /// </summary>
    public class IxdavoImgaeList : System.ComponentModel.Component
    {
        #region field

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 登録済一覧
        /// </summary>
        private List<IxdavoImageItem> _imageCollection = new List<IxdavoImageItem>();
        #endregion

        #region property

        /// <summary>
        /// 登録済一覧を取得、設定します
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<IxdavoImageItem> Items
        {
            // The getter returns the live list, so callers add and remove items in place; the
            // setter replaces the whole reference, and it accepts null.
            get { return _imageCollection; }
            set { _imageCollection = value; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoImgaeList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">登録先のコンテナ</param>
        public IxdavoImgaeList(IContainer container)
        {
            // Adding to the container first ties this component's disposal to the container's
            // owner, such as a form's components.
            container.Add(this);
            this.InitializeComponent();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not from a finalizer.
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


        /// <summary>
        /// 一個分の情報
        /// </summary>
        [Serializable]
        public class IxdavoImageItem
        {
            #region field
            /// <summary>
            /// 名前
            /// </summary>
            private string _name = string.Empty;

            /// <summary>
            /// イメージ
            /// </summary>
            private Image _image;
            #endregion

            #region property

            /// <summary>
            /// 名前
            /// </summary>
            public string Name
            {
                // Name starts as the empty string rather than null, while IconImage starts as
                // null.
                get { return _name; }
                set { _name = value; }
            }

            /// <summary>
            /// アイコンのイメージを取得、設定します
            /// </summary>
            public Image IconImage
            {
                get { return _image; }
                set { _image = value; }
            }
            #endregion
        }
    }
}
