/*
 * Lets the user pick a target icon. The list holds the current image first, then the built-in
 * images for CD or for other targets, and the user can add an image file. Each ListView item
 * points at its ImageList entry by index and keeps the original Image in Tag. SelectedImage starts
 * as the current image and is replaced by the selected item's Tag only when OK is clicked with a
 * selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnodor.Properties;

namespace Zalnodor
{
    /// <summary>
    /// ターゲットのアイコン選択ダイアログ。用意されたアイコンか画像ファイルから選ぶ。
    /// </summary>
    public class SelectIconForm : Form
    {
        private ListView listViewIcons;
        private ImageList imageListIcons;
        private Button buttonReference;
        private Button buttonOk;
        private Button buttonCancel;
        private Image _selectedImage;

        /// <param name="current">現在のアイコン</param>
        /// <param name="isCdr">CD-R ターゲットのアイコンか</param>
        public SelectIconForm(Image current, bool isCdr)
        {
            InitializeComponent();
            this.Text = Zalnodor.DataManager.AssemblyInfoAccesser.ProductName;
            // Cancel leaves SelectedImage as the image passed in, which may be null.
            _selectedImage = current;
            if (current != null)
            {
                AddIcon(current);
            }
            if (isCdr)
            {
                AddIcon(CommonImageResource.cd_nomal);
            }
            else
            {
                AddIcon(CommonImageResource.usb_normal);
                AddIcon(CommonImageResource.usb2_01);
                AddIcon(CommonImageResource.memory01);
                AddIcon(CommonImageResource.memory2_01);
                AddIcon(CommonImageResource.hdd_nomal);
                AddIcon(CommonImageResource.hddp01);
                AddIcon(CommonImageResource.pda01);
            }
            // This preselects the current image when one was given, otherwise the first built-in
            // image.
            this.listViewIcons.Items[0].Selected = true;
        }

        /// <summary>
        /// 選択されたアイコン
        /// </summary>
        public Image SelectedImage
        {
            get { return _selectedImage; }
        }

        private void AddIcon(Image image)
        {
            this.imageListIcons.Images.Add(image);
            // The index is that of the ImageList entry just added, which keeps each item aligned
            // with its image.
            ListViewItem item = new ListViewItem("", this.imageListIcons.Images.Count - 1);
            item.Tag = image;
            this.listViewIcons.Items.Add(item);
        }

        private void buttonReference_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = Resources.String_TargetIconFilter;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    AddIcon(Image.FromFile(dlg.FileName));
                    // Selecting the new item means a following OK takes it.
                    this.listViewIcons.Items[this.listViewIcons.Items.Count - 1].Selected = true;
                }
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // With no selection, OK still closes and keeps the previous image.
            if (this.listViewIcons.SelectedItems.Count > 0)
            {
                _selectedImage = (Image)this.listViewIcons.SelectedItems[0].Tag;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.listViewIcons = new ListView();
            this.imageListIcons = new ImageList();
            this.buttonReference = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.imageListIcons.ImageSize = new Size(48, 48);
            this.imageListIcons.ColorDepth = ColorDepth.Depth32Bit;
            this.listViewIcons.LargeImageList = this.imageListIcons;
            this.listViewIcons.MultiSelect = false;
            this.listViewIcons.HideSelection = false;
            this.listViewIcons.Location = new Point(12, 12);
            this.listViewIcons.Size = new Size(336, 160);
            this.listViewIcons.TabIndex = 0;
            this.buttonReference.Location = new Point(12, 184);
            this.buttonReference.Size = new Size(100, 26);
            this.buttonReference.TabIndex = 1;
            this.buttonReference.Text = "Browse...";
            this.buttonReference.Click += new EventHandler(this.buttonReference_Click);
            this.buttonOk.Location = new Point(176, 184);
            this.buttonOk.Size = new Size(80, 26);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(268, 184);
            this.buttonCancel.Size = new Size(80, 26);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(360, 222);
            this.Controls.Add(this.listViewIcons);
            this.Controls.Add(this.buttonReference);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "SelectIconForm";
            this.ResumeLayout(false);
        }
    }
}
