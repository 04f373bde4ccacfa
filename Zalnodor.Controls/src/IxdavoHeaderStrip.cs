using System.Windows.Forms;
using System.ComponentModel;

namespace Zalnodor.Controls {
	/// <summary>
	/// ヘッダー部専用のStatusStrip
	/// </summary>
	public class IxdavoHeaderStrip : System.Windows.Forms.StatusStrip {
		
		/// <summary>
		/// アクティブかどうか
		/// </summary>
		private bool _isActive;
		
		/// <summary>
		/// ヘッダー部専用のStatusStripインスタンスを生成します。
		/// </summary>
		public IxdavoHeaderStrip()
		{
			InitializeComponent();
		}
		
		#region プロパティ

		/// <summary>
		/// アクティブかどうかを取得、設定します。
		/// Trueの場合はアクティブ状態
		/// </summary>
		public bool IsActive {
			get { return _isActive  ; }
			set { 
				// Nothing in this class reads IsActive. Invalidate makes any painting that does
				// read it pick up the change.
				_isActive = value;
				this.Invalidate();
			}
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
