/*
 * ComboBox that accepts only digits and control keys when they are typed, and converts its text to
 * an int on request. ToInteger maps full-width digits to ASCII, rejects any other character,
 * parses the result and checks it against MinValue and MaxValue. It returns -1 for every failure
 * and writes the normalized text back on success. Because only digits pass, a valid result is
 * never negative, so -1 never collides with a real value.
 */
using System;
using System.ComponentModel;

namespace Zalnodor.Controls
{
	/// <summary>
	/// 数字による入力限定のコンボボックスです。
	/// </summary>
	public class IxdavoNumericComboBox : System.Windows.Forms.ComboBox
	{
        /// <summary>
        /// Upper bound for ToInteger, defaulting to Int32.MaxValue; parsed values above it yield
        /// -1.
        /// </summary>
        private int _maxValue = Int32.MaxValue;
        /// <summary>
        /// Lower bound, defaulting to 0; parsed values below it yield -1.
        /// </summary>
        private int _minValue;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoNumericComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 設定可能な最大値を設定します。
        /// </summary>
        [Category("動作"), RefreshProperties(RefreshProperties.Repaint)]
        [Description("設定可能な最大値を設定します。")]
        public int MaxValue
        {
            get
            {
                return _maxValue;
            }

            set
            {
                if (value > Int32.MaxValue)
                {
                    _maxValue = Int32.MaxValue;
                }
                else
                {
                    _maxValue = value;
                }
            }
        }

        /// <summary>
        /// 設定可能な最小を設定します。
        /// </summary>
        [Category("動作"), RefreshProperties(RefreshProperties.Repaint)]
        [Description("設定可能な最小を設定します。")]
        public int MinValue
        {
            get
            {
                return _minValue;
            }

            set
            {
                // MinValue is capped at the current MaxValue, but the MaxValue setter does not
                // look at MinValue, so set MaxValue first. Setting MinValue to 50 and then
                // MaxValue to 10 leaves the minimum above the maximum, and ToInteger then returns
                // -1 for every input.
                if (value > _maxValue)
                {
                    _minValue = _maxValue;
                }
                else
                {
                    _minValue = value;
                }
            }
        }

        /// <summary>
        /// 指定したキーの押下をハンドルするイベントハンドラです
        /// </summary>
        /// <param name="e">キー押下イベント引数</param>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // char.IsDigit is true for any Unicode decimal digit, so full-width digits can be
            // typed and are converted later by ToInteger; control characters stay allowed so
            // Backspace and similar keys still work.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 全角を同じ数字の半角に変換
        /// </summary>
        /// <param name="inputString">変換対象の文字列</param>
        /// <returns>変換後の文字配列</returns>
        private char[] TransZenkakuToHankaku(String inputString)
        {
            // Each character equal to the j-th full-width digit becomes '0' + j, so '３' at j = 3
            // becomes '3'; every other character is copied unchanged.
            char[] BaseNumbers = {'０','１','２','３','４','５','６','７','８','９'};
            char[] Numbers = inputString.ToCharArray();
            char[] OutputString = new char[inputString.Length];
            for(int i = 0; i < Numbers.Length; i++)
            {
                OutputString[i] = Numbers[i];
                for(int j = 0; j < BaseNumbers.Length;j++)
                {
                    if(BaseNumbers[j].Equals(Numbers[i]))
                    {
                        OutputString[i] = (char)('0' + j) ;
                        break;
                    }
                }
            }
            return OutputString;
        }

        private String TransToString(char[] transCharArray)
        {
            String strRet = null;
            
            for(int i=0;i < transCharArray.Length;i++)
            {
                // Concatenating onto a null string treats it as empty, so strRet becomes the
                // joined characters; an empty array would return null.
                strRet += transCharArray[i].ToString();
            }

            return strRet;

        }

        /// <summary>
        /// 整数に変換する
        /// </summary>
        /// <remarks>
        /// すべての文字が整数に変換できた場合、
        /// 値を整数に変換します。
        /// </remarks>
        /// <returns>整数、正しく変換に失敗した場合は-1が返ります。</returns>
        public int ToInteger()
        {
            int retVal = 0;
            String inputString = null;

            // Empty text counts as a failure: retVal is -1 and no parse is tried.
            if (this.Text.Length > 0)
            {
                char[] transChar = TransZenkakuToHankaku(this.Text);
                inputString = TransToString(transChar);

                // すべての文字に対して繰り返し
                foreach (char c in transChar)
                {
                    // 数字では無い場合
                    if ((c < '0') || (c > '9'))
                    {
                        // 変換結果を負数にして繰り返し処理から抜けます。
                        retVal = -1;
                        break;
                    }
                }
            }
            else
            {
                //void character
                retVal = -1;
            }
            // 変換可能な場合
            if (!retVal.Equals(-1))
            {

                // 整数に変換します。
                if (!int.TryParse(inputString, out retVal))
                {
                    // TryParse fails for numbers beyond the Int32 range, such as "9999999999",
                    // which also gives -1.
                    retVal = -1;
                }
                else if (retVal > this._maxValue)
                {
                    retVal = -1;
                }
                else if (retVal < this._minValue)
                {
                    retVal = -1;
                }
                else
                {
                    // Example: with the default bounds, the text "１２３" is rewritten as "123" and
                    // 123 is returned; "12a" returns -1 and the text is left as typed.
                    this.Text = inputString;
                }
            }

            return retVal;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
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
	}
}
