using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Zalnodor.Controls {
	/// <summary>
	/// アイコン専用コンボボックスコントロールです。
	/// </summary>
	public class IxdavoIconComboBox : System.Windows.Forms.ComboBox {
		
		/// <summary>
		/// アイテム情報リスト
		/// </summary>
		private List<IconComboBoxItemInfo> itemInfoList = new List<IconComboBoxItemInfo>();
		
		/// <summary>
		/// アイコン専用コンボボックスコントロールインスタンスを生成します。
		/// </summary>
		public IxdavoIconComboBox()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// OnDrawItemイベントを発生させて、
		/// コンボボックスの各アイテムを、それぞれのアイテムごとにカスタマイズされて描画します。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// OnDrawItem runs only when DrawMode is an owner-draw mode, and this class does not
			// set that itself. An index of -1 means there is no item to draw.
			base.OnDrawItem(e);
			
			if (e.Index < 0) {
				return;
			}
			
			//背景を描画する
			e.DrawBackground();
			
			// アイコンの表示サイズ。通常はアイテムの高さにする。
			int imgSize = this.ItemHeight - 2;

			// アイテムを描画するためのブラシを準備する。
			// アイテムが選択されていたら文字をを白で、選択されていなかったら文字を黒にする。
			Brush brush = null;
			// DrawBackground has already filled the highlight colour, so selected rows use white
			// text and other rows use ForeColor.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				brush = new SolidBrush(Color.White);
			} else {
				brush = new SolidBrush(this.ForeColor);
			}
			
			// アイテムを取り出す。
			IconComboBoxItemInfo item = itemInfoList[e.Index];

			// テキストの描画に使う書式。
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Near;
			strFormat.LineAlignment = StringAlignment.Center;

			//文字列描画の描画エリアを作成します。
			Rectangle rect = e.Bounds;
			// The text rect is shifted right but keeps the full item width, so long text runs to
			// the edge and is clipped there.
			rect = new Rectangle(rect.X + imgSize + 2, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			
			// アイテムの表示文字列を描画する。
			e.Graphics.DrawString(item.DisplayText, this.Font, brush, rect, strFormat);
			
			//アイコンの描画を行います。
			if (item.Icon != null) {
				Rectangle iconRect = Rectangle.Empty;
				// Non-square icons are scaled into the imgSize square with their aspect ratio
				// kept, centred on the short axis, and then inset by 1 px. With imgSize 14 and a
				// 32x16 icon the rate is 0.4375, the height is 7 and y is Y+1+7-3 = Y+5, giving a
				// 12x5 box.
				if (item.Icon.Width != item.Icon.Height) {
					//アイコンの縦横サイズが等しくない場合
					int midPoint = imgSize / 2;
					if (item.Icon.Width > item.Icon.Height) {
						//横長の画像なのでXを小さくして考慮する。
						float rate = (float)imgSize / (float)item.Icon.Width;
						int iconHeight = (int)(item.Icon.Height * rate);
						rect = e.Bounds;
						iconRect = new Rectangle(rect.X + 1, e.Bounds.Y + 1 + midPoint - (iconHeight / 2), imgSize - 2, iconHeight - 2);
					} else {
						//縦長の画像なので
						float rate = (float)imgSize / (float)item.Icon.Height;
						int iconWidth = (int)(item.Icon.Width * rate);
						rect = e.Bounds;
						iconRect = new Rectangle(rect.X + 1 + midPoint - (iconWidth / 2), e.Bounds.Y + 1, iconWidth - 2, imgSize - 2);
					}
				} else {
					rect = e.Bounds;
					iconRect = new Rectangle(rect.X + 1, e.Bounds.Y + 1, imgSize - 2, imgSize - 2);
				}

				
 				e.Graphics.DrawImage(item.Icon, iconRect);
			}
			
			//グラフィックリソースを開放
			brush.Dispose();

			// フォーカスを描画する。
			e.DrawFocusRectangle();
		}
		
		/// <summary>
		/// 表示アイテムの追加を行います。
		/// </summary>
		/// <param name="displayText">表示文字列</param>
		/// <param name="value">アイテムに対応する値</param>
		/// <param name="icon">アイテムに対応するアイコン</param>
		public void AddItem(string displayText, object value, Image icon) {
			// Only the backing list is changed. A List<T> raises no change notifications, so the
			// combo shows new items only after SetDataSource is called again.
			IconComboBoxItemInfo itemInfo = new IconComboBoxItemInfo(displayText, value, icon);
			this.itemInfoList.Add(itemInfo);
		}
		
		/// <summary>
		/// アイテムのクリアを行います。
		/// </summary>
		public void ClearItem() {
			this.DataSource = null;
			this.Items.Clear();
			this.itemInfoList.Clear();
		}
		
		/// <summary>
		/// アイテムに対するデータソースを設定します。
		/// </summary>
		public void SetDataSource() {
			// These names must match the DisplayText and Value properties of IconComboBoxItemInfo.
			// They are set before DataSource so the binding uses them from the start.
			this.DataSource = null;
			this.DisplayMember = "DisplayText";
			this.ValueMember = "Value";
			this.DataSource = this.itemInfoList; 
		}
		
		#region コンボボックスアイテム情報クラス
		
		/// <summary>
		/// コンボボックスアイテム情報クラス
		/// </summary>
		public class IconComboBoxItemInfo {
			/// <summary>
			/// The fields are set only in the constructor, so an item cannot change after it is
			/// added.
			/// </summary>
			private string _displayText;
			private object _value;
			private Image _icon;
			
			/// <summary>
			/// インスタンスを生成します。
			/// </summary>
			/// <param name="displayText">表示文字列</param>
			/// <param name="value">アイテムに対応する値</param>
			/// <param name="icon">アイテムに対応するアイコン</param>
			public IconComboBoxItemInfo(string displayText, object value, Image icon) {
				_displayText = displayText;
				_value = value;
				_icon = icon;
			}
			
			#region プロパティ
			
			/// <summary>
			/// 表示文字列を取得します。
			/// </summary>
			public string DisplayText {
				get { return _displayText; }
			}
			
			/// <summary>
			/// アイテムに対応する値を取得します。
			/// </summary>
			public object Value {
				get { return _value; }
			}
			
			/// <summary>
			/// アイテムに対応するアイコンを取得します。
			/// </summary>
			public Image Icon {
				get { return _icon; }
			}
			
			#endregion
		}
		#endregion
		
		#region Component Designer generated code
		
		//Control overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
