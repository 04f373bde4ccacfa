/*
 * Edits four transfer flags of a target. Create builds the form, shows the device name and assigns
 * ExtendInfo, whose setter copies the flags into the check boxes. OK copies the boxes back into
 * the stored value and closes with OK, while Cancel closes without touching it. ExtendInfo must be
 * assigned before OK is clicked, because the click handler writes into it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Music.Types;

namespace Zalnodor
{
    /// <summary>
    /// ターゲットの転送条件設定ダイアログ（アルバムアート、音量の正規化、サビ・イントロ、M3U プレイリスト）。
    /// OK で ExtendInfo に設定を書き込む。
    /// </summary>
    public class TargetConditionFormBase : Form
    {
        private Label labelDeviceName;
        private CheckBox checkBoxAlbumArt;
        private CheckBox checkBoxNormalize;
        private CheckBox checkBoxSabiIntroScan;
        private CheckBox checkBoxM3UPlaylist;
        private Button buttonOk;
        private Button buttonCancel;
        private TargetExtendInfo _extendInfo;

        /// <summary>
        /// 指定のターゲットの条件設定ダイアログを作成する
        /// </summary>
        public static TargetConditionFormBase Create(ITargetDevice device, TargetExtendInfo extendInfo)
        {
            TargetConditionFormBase form = new TargetConditionFormBase();
            form.labelDeviceName.Text = device.TargetName;
            // Assigning the property rather than the field is what loads the check boxes.
            form.ExtendInfo = extendInfo;
            return form;
        }

        public TargetConditionFormBase()
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
        }

        /// <summary>
        /// ターゲットの拡張情報（転送条件）
        /// </summary>
        public TargetExtendInfo ExtendInfo
        {
            get { return _extendInfo; }
            set
            {
                _extendInfo = value;
                this.checkBoxAlbumArt.Checked = value.EnableAlbumArt;
                this.checkBoxNormalize.Checked = value.EnableNormalize;
                this.checkBoxSabiIntroScan.Checked = value.EnableSabiIntroScan;
                this.checkBoxM3UPlaylist.Checked = value.EnableM3UPlaylist;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The caller reads the edited flags back through ExtendInfo after the dialog returns
            // OK.
            _extendInfo.EnableAlbumArt = this.checkBoxAlbumArt.Checked;
            _extendInfo.EnableNormalize = this.checkBoxNormalize.Checked;
            _extendInfo.EnableSabiIntroScan = this.checkBoxSabiIntroScan.Checked;
            _extendInfo.EnableM3UPlaylist = this.checkBoxM3UPlaylist.Checked;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Box i sits at y = 40 + 26i, so the fourth box is at 118, above the buttons at 152, and
        /// tab order follows the array order.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDeviceName = new Label();
            this.checkBoxAlbumArt = new CheckBox();
            this.checkBoxNormalize = new CheckBox();
            this.checkBoxSabiIntroScan = new CheckBox();
            this.checkBoxM3UPlaylist = new CheckBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelDeviceName.Location = new Point(12, 12);
            this.labelDeviceName.Size = new Size(296, 20);
            CheckBox[] boxes = new CheckBox[] { this.checkBoxAlbumArt, this.checkBoxNormalize, this.checkBoxSabiIntroScan, this.checkBoxM3UPlaylist };
            string[] texts = new string[] { "Transfer album art", "Normalize volume", "Transfer intro/climax scan data", "Write M3U playlists" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new Point(20, 40 + i * 26);
                boxes[i].Size = new Size(288, 22);
                boxes[i].TabIndex = i;
                boxes[i].Text = texts[i];
                this.Controls.Add(boxes[i]);
            }
            this.buttonOk.Location = new Point(136, 152);
            this.buttonOk.Size = new Size(80, 26);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(228, 152);
            this.buttonCancel.Size = new Size(80, 26);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(320, 190);
            this.Controls.Add(this.labelDeviceName);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "TargetConditionFormBase";
            this.ResumeLayout(false);
        }
    }
}
