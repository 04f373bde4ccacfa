/*
 * Restricts a text box to digit keys and converts its text to a bounded integer. Control
 * characters such as paste still get through the key filter, so ToInteger checks the text again.
 * It maps full-width digits to ASCII, rejects anything else, parses, and checks the result against
 * MinValue and MaxValue. On success it rewrites the text in half-width form; any failure returns
 * -1.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
	/// <summary>
	/// 数値入力に限定したテキストボックスを提供 
	/// Designer 内で 最小値および最大値を表示することが出来ます。
	/// </summary>
	public class IxdavoNumericTextBox : TextBox
	{		
		private const int WM_CHAR = 0x102;
	
		/// <summary>
		/// 入力可能な最大値
		/// </summary>
		int _maxValue = int.MaxValue;

		/// <summary>
		/// 入力可能な最小値
		/// </summary>
		int _minValue = 0;
		
		/// <summary>
		/// コントロールに文字が入力されたときに発生する
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			// 入力値が数値以外であるとき処理を強制終了する。
			if((!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar)))
			{
				e.Handled = true;
			}
		}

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
					// The matching table index is the digit's value, so '３' at index 3 becomes '0'
					// + 3 = '3'. Characters not in the table are copied as they are.
					if(origin[j].Equals(input[i]))
					{						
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
			// An empty array returns null; ToInteger only calls this for non-empty text.
			string computedString = null;
			
			for(int ii = 0; ii < transCharArray.Length; ii++)
			{
				computedString += transCharArray[ii].ToString();
			}

			return computedString;
		}

		/// <summary>
		/// int型に変換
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

				// Only ASCII digits pass, so a minus sign or an unmapped digit gives -1. A
				// successful result is never negative, which keeps -1 free as the failure value.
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
				// Text beyond int.MaxValue, such as ten nines, fails TryParse and also gives -1.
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
					// The text is replaced only on success, so '１２' is shown as '12' afterwards.
					this.Text = strInteger;
				}
			}

			return convertedValue;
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
				// MinValue is clamped only against the current MaxValue, so set MaxValue first.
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
				
		#region コンストラクタ

		/// <summary>
		/// IxdavoNumericTextBox のインスタンスを作成します。
		/// </summary>
		public IxdavoNumericTextBox()
		{
		}
		#endregion
	}
}
