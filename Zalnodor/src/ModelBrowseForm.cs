/*
 * Lets the user pick a player model for a USB or CD target from a fixed table. GetSOLBETORModels
 * filters that table by device kind. The constructor lists the filtered models after a leading
 * not-specified row, so each list row sits one place after its array position. The dialog closes
 * with OK from the OK button, Enter, or a double-click on a row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Music.Types;

namespace Zalnodor
{
    /// <summary>
    /// ターゲットの機種選択ダイアログ。SelectedModelIndex は GetSOLBETORModels の配列の位置（負の値は機種指定なし）。
    /// </summary>
    public class ModelBrowseForm : Form
    {
        /// <summary>
        /// ターゲットの種類
        /// </summary>
        public enum DeiveType
        {
            USB,
            CD,
        }

        /// <summary>
        /// 機種一覧（機種タイプは転送時のフォルダ構成、条件設定、クロスフェードの可否を決める）
        /// </summary>
        private static readonly SOLBETORModel[] _allModels = new SOLBETORModel[]
        {
            new SOLBETORModel("Standard (artist/album folders)", ""),
            new SOLBETORModel("Library folder layout", "ACDrive"),
            new SOLBETORModel("Player type 07.5", "07.5"),
            new SOLBETORModel("Player type 08", "08"),
            new SOLBETORModel("Player type 08TOS", "08TOS"),
            new SOLBETORModel("Player type 09MAR", "09MAR"),
        };

        private ListBox listBoxModels;
        private Button buttonOk;
        private Button buttonCancel;
        private SOLBETORModel[] _models;

        /// <summary>
        /// 指定の種類のターゲットで選べる機種の一覧
        /// </summary>
        public static SOLBETORModel[] GetSOLBETORModels(DeiveType type)
        {
            List<SOLBETORModel> models = new List<SOLBETORModel>();
            foreach (SOLBETORModel model in _allModels)
            {
                // A model is kept when the disable flag for the requested kind is clear, and table
                // order is kept, so array positions match the rows the constructor adds.
                if ((type == DeiveType.USB && !model.DisableUSB) || (type == DeiveType.CD && !model.DisableCD))
                {
                    models.Add(model);
                }
            }
            return models.ToArray();
        }

        public ModelBrowseForm(DeiveType type)
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            _models = GetSOLBETORModels(type);
            // 先頭は「機種指定なし」
            this.listBoxModels.Items.Add(Properties.Resources.String_ModelName_NotSpecifiedModel);
            foreach (SOLBETORModel model in _models)
            {
                this.listBoxModels.Items.Add(model.ModelName);
            }
            // Row 1 is the first model, so the dialog opens with the first model selected rather
            // than the not-specified row.
            this.listBoxModels.SelectedIndex = 1;
        }

        /// <summary>
        /// 選択された機種の位置（負の値は機種指定なし）
        /// </summary>
        public int SelectedModelIndex
        {
            // Example: row 0 gives -1 and row 3 gives index 2 of the filtered array. The setter
            // maps any negative value to row 0 and index n to row n+1.
            get { return this.listBoxModels.SelectedIndex - 1; }
            set { this.listBoxModels.SelectedIndex = (value < 0) ? 0 : value + 1; }
        }

        private void InitializeComponent()
        {
            this.listBoxModels = new ListBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.listBoxModels.Location = new Point(12, 12);
            this.listBoxModels.Size = new Size(296, 150);
            this.listBoxModels.TabIndex = 0;
            this.listBoxModels.DoubleClick += delegate { this.DialogResult = DialogResult.OK; };
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(136, 172);
            this.buttonOk.Size = new Size(80, 26);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(228, 172);
            this.buttonCancel.Size = new Size(80, 26);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(320, 210);
            this.Controls.Add(this.listBoxModels);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ModelBrowseForm";
            this.ResumeLayout(false);
        }
    }
}
