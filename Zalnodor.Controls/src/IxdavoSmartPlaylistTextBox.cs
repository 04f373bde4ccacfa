/*
 * Text box for smart playlist criteria that accepts free text, a whole number or a date.
 * OnlyNumber turns the digit-only key filter on or off; neither conversion depends on it.
 * ToInteger maps full-width digits to ASCII and requires every character to be a digit. It returns
 * the value only within MinValue and MaxValue, otherwise -1, and rewrites the text on success.
 * ToDateTimeFormatString parses the text as a date and returns it as yyyy-MM-dd, or null when the
 * text is empty or cannot be parsed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
	/// <summary>
	/// SmartPlayListの詳細設定で使用するテキストボックスコントロール
	/// 文字列、日付、数値入力の3入力モードに対応
	/// </summary>
	/// <remarks>
	/// 各モードは、プロパティで設定する。
	/// IxdavoSmartPlaylistTextBox.OnlyNumberには以下の設定を使用することが出来ます。
	/// ・・・false
	///		任意の文字列を入力することが出来ることができます。
	/// ・・・true
	///		数字のみ入力可能なモード
	///
	/// </remarks>
	public class IxdavoSmartPlaylistTextBox : TextBox
	{
		private const int WM_CHAR = 0x102;

		int _maxValue = int.MaxValue;
		
		int _minValue = 0;

		bool _onlyNumber = false;

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			// 入力値が数値以外であるとき処理を強制終了する。
			if(this.OnlyNumber)
			{
				// With OnlyNumber true, printable characters other than Unicode decimal digits are
				// dropped, while control characters such as backspace and paste pass through.
				if((!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar)))
				{
					e.Handled = true;
				}
			}						
		}

		/// <summary>
		/// 全角文字が入力された場合は、半角文字に変換する。
		/// </summary>
		private char[] TransZenkakuToHankaku(string inputString)
		{
			// 全角数字
			char[] origin = {'０', '１', '２', '３', '４', '５', '６', '７', '８', '９'};
			
			char[] input = inputString.ToCharArray();

			char[] transCharArray = new char[inputString.Length];

			for(int i = 0; i < input.Length; i++)
			{
				transCharArray[i] = input[i];

				for(int j = 0; j < origin.Length; j++)
				{
					if(origin[j].Equals(input[i]))
					{						
						// A full-width digit's table index is its value, so '７' at index 7 becomes
						// '7'; anything else is copied unchanged.
						transCharArray[i] = (char)('0' + j);
						break;
					}
				}
			}
			
			return transCharArray;
		}
		

		/// <summary>
		/// 　ｃｈａｒ型配列を文字列に変換する
		/// </summary>
		private string TransToString(char[] transCharArray)
		{
			// An empty array gives null rather than an empty string.
			string computedString = null;
			
			for(int ii = 0; ii < transCharArray.Length; ii++)
			{
				computedString += transCharArray[ii].ToString();
			}

			return computedString;
		}

		/// <summary>
		/// int型に変換する
		/// </summary>
		public int ToInteger()
		{
			int convertedValue = 0;
			string strInteger = null;

			if(this.Text.Length > 0)
			{				
				// 文字列整形				
				char[] transNumChar = this.TransZenkakuToHankaku(this.Text);
				strInteger = this.TransToString(transNumChar);

				// No sign character is allowed, so a successful result is never negative and -1
				// stays free as the failure value.
				foreach(char c in transNumChar)
				{
					if(c < '0' || c > '9')
					{
						convertedValue = -1;
						break;
					}
				}								
			}
			else
			{
				// 空文字入力
				convertedValue = -1;
			}

			if(!convertedValue.Equals(-1))
			{
				// Text beyond int.MaxValue fails TryParse and also gives -1.
				if(!Int32.TryParse(strInteger, out convertedValue))
				{
					convertedValue = -1;
				}
				else if(convertedValue > this._maxValue)
				{
					convertedValue = -1;
				}
				else if(convertedValue < this._minValue)
				{
					convertedValue = -1;
				}
				else
				{
					// The text is rewritten only on success, replacing full-width digits with
					// their half-width form.
					this.Text = strInteger;
				}
			}

			return convertedValue;		
		}

		/// <summary>
		/// DateTime型に変換する
		/// </summary>
		public string ToDateTimeFormatString()
		{
			string formattedString = null;
						
			// Empty text skips parsing and returns null.
			if(this.Text != String.Empty)
			{
				bool isSuccume = true;
				
				DateTime dtTime = new DateTime();
				
				try
				{
					// DateTime.Parse follows the current culture's conventions, so the same text
					// can be accepted, rejected or read differently under another culture.
					dtTime = DateTime.Parse(this.Text);			
				}		
				catch(FormatException)
				{
					isSuccume = false;
				}
				catch(Exception)
				{
					// DateTime.Pareseからスローされる特定の例外
					isSuccume = false;
				}
				
				// Any time of day in the text is dropped by the format.
				if(isSuccume)
				{					
					// yyyy-MM-dd 形式に整形して返す。
					formattedString = String.Format("{0:yyyy-MM-dd}", dtTime);				
				}
			}

			return formattedString;
		}

		/// <summary>
		/// TextBoxに入力可能な最大値
		/// </summary>
		[Category("動作"), Description("設定可能な最大値を設定します。")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int MaxValue
		{
			get
			{
				return this._maxValue;
			}
			set
			{
				if(value > int.MaxValue)
				{
					this._maxValue = int.MaxValue;				
				}
				else
				{
					this._maxValue = value;
				}
			}
		}

		/// <summary>
		/// TextBoxに設定可能な最小値
		/// </summary>
		[Category("動作"), Description("設定可能な最小を設定します。")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int MinValue
		{
			get
			{
				return this._minValue;
			}
			set
			{
				// MinValue is clamped only against the current MaxValue, so set MaxValue before
				// MinValue.
				if(value > this._maxValue)
				{
					this._minValue = this._maxValue;
				}
				else
				{
					this._minValue = value;
				}
			}
		}
		
		/// <summary>
		/// 数字のみ入力可にするかどうかを設定する
		/// </summary>
		[Category("動作"), Description("数値のみ入力可能にするかどうかを取得/設定する。")]
		public bool OnlyNumber
		{
			get
			{
				return this._onlyNumber;
			}
			set
			{
				this._onlyNumber = value;
			}
		}
		#region Componentデザイナで生成されたコード
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;		

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();					
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
						
		#endregion
	}
}
