/*
 * TextBox that delays its TextChanged event until typing pauses for 250 ms, while text assigned
 * through its own Text property raises the event at once. OnTextChanged records the new text and
 * restarts the timer. When the nSetText counter shows that a Text assignment is in progress, it
 * runs the tick handler directly instead; the tick stops the timer and raises the base event if
 * the text still matches. For example, typing "abc" with short gaps restarts the timer three times
 * and raises one event 250 ms after "c".
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace Zalnodor.Controls
{
    /// <summary>
    /// 画面コントロールの一つ、検索用テキストボックスです。
    /// 入力が一定時間途切れてからテキスト変更イベントを通知します。
    /// </summary>
    public class IxdavoSearchTextBox : System.Windows.Forms.TextBox
    {
        
        private const int TIMER_INPUT_WATCH_INTERVAL = 250;

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread alongside OnTextChanged.
        /// </summary>
        private Timer _timerInputWatch = new Timer();

        private string _prevValue = String.Empty;

        //このクラスでセットしたかを判定して、タイマーを稼動するか決めます
        private int nSetText;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 検索用テキストボックスを生成します
        /// </summary>
        public IxdavoSearchTextBox()
            : base()
        {
            InitializeComponent();
            _timerInputWatch.Interval = TIMER_INPUT_WATCH_INTERVAL;
            _timerInputWatch.Tick += new EventHandler(TimerInputWatch_Tick);
            _timerInputWatch.Enabled = true;

            // The timer is left stopped after setup; it runs only between a typed change and its
            // tick.
            _timerInputWatch.Stop();

        }

        /// <summary>
        /// 監視用生成タイマーに対する周期処理
        /// </summary>
        private void TimerInputWatch_Tick(object sender, EventArgs e)
        {
            _timerInputWatch.Stop();

            if (_prevValue == this.Text)
            {
                // Calling base.OnTextChanged raises TextChanged to subscribers without re-entering
                // the override in this class.
                base.OnTextChanged(e);
            }
        }

        /// <summary>
        /// OnTextChanged が出たら、１つ前の値との比較ができるように内部的状態を
        /// 再設定してイベント発行を遅らせます。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnTextChanged(EventArgs e)
        {
            _timerInputWatch.Stop();
            _prevValue = null;

            _prevValue = this.Text;

            // The counter is above zero only while this class's Text setter is running, so code
            // assignments raise the event immediately.
            if (0 < nSetText)
            {
                //コードから値を設定しているのでそのままイベント送信
                TimerInputWatch_Tick(this, e);
            }
            else
            {
                //操作によるものなので且つ連続して変更している場合は正しいものだけを通知します。
                _timerInputWatch.Start();
            }
        }

        /// <summary>
        /// テキストを取得、設定します。コードから設定した場合は変更を即座に通知します。
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set
            {
                // The counter is incremented and decremented in try/finally so it returns to its
                // previous value even if the assignment throws. Because Text is hidden with new,
                // an assignment through a TextBox or Control reference skips this setter and is
                // delayed like typing.
                nSetText++;
                try
                {
                    base.Text = value;
                }
                finally
                {
                    nSetText--;
                }
            }
        }

        /// <summary>
        /// 検索テキストボックスのフォント色を取得、設定します。
        /// 黒色で文字が入力されている状態になり、灰色でメッセージが表示されている状態になります。
        /// </summary>
        /// <value>true:入力可能な状態、false:入力不可能な状態</value>
        /// <returns>true:黒色表記状態、false:灰色表記状態</returns>
        /// <remarks>入力可能な状態とは、色指定したいメッセージが入力されている状態の時です。</remarks>
        public bool ControlEnabled
        {
            // Any fore color other than Black, not only Gray, reads as false.
            get { if (this.ForeColor == System.Drawing.Color.Black) { return true; } else { return false; } }
            set { if (value) { this.ForeColor = System.Drawing.Color.Black;} else {this.ForeColor = System.Drawing.Color.Gray;} }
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
