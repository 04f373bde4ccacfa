using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;
using Zalnodor.Win32;
using Zalnodor.Properties;


namespace Zalnodor
{
    /// <summary>
    /// 外部記憶装置情報フォームクラス
    /// </summary>
    public partial class TargetDeviceInfoForm : Form
    {
        /// <summary>
        /// CDファイル判断
        /// </summary>
        private bool _isCdrFolder;

        /// <summary>
        /// ターゲットフォルダ
        /// </summary>
        private IManagedFilePath _targetFolder;

        /// <summary>
        /// アイコンが変更されたかどうか
        /// </summary>
        private bool _isIconChanged;

        /// <summary>
        /// アイコン(image)
        /// </summary>
        private string _orgImageHashCode = String.Empty;

        /// <summary>
        /// デバイス名(旧)
        /// </summary>
        private string _orgDeviceName = String.Empty;

        /// <summary>
        /// コンテキスト
        /// </summary>
        private ManagedPathContext _managedPathContext = ManagedPathContext.Create();

        #region コンストラクタ
        /// <summary>
        /// TargetDeviceInfoForm.
        /// </summary>
        /// <param name="deviceIcon">Device Icon image.</param>
        /// <param name="targetPlayer">Target player.</param>
        /// <param name="deviceName">Device name.</param>
        /// <param name="mediaSize">Media size.</param>
        /// <param name="targetFolder">Target directory.</param>
        public TargetDeviceInfoForm(Image deviceIcon,//アイコン
            string targetPlayer,//ターゲットプレーヤ
            string deviceName,//デバイス名
            string mediaSize,//メディアの総容量
            IManagedFilePath targetFolder,//Target directory
            bool isCdrFoler)//Indicate wether the target directory is CDR file system.
        {
            InitializeComponent();

            pictureBox_DeviceIcon.Image = deviceIcon;
            textBoxDeviceName.Text = deviceName;
            labelTotalSizeValue.Text = mediaSize;
            labelModelTypeValue.Text = targetPlayer;

            this._isCdrFolder = isCdrFoler;
            // GetImageHashCode reads the picture box image, so the icon must be assigned above
            // first. A null icon makes the Bitmap copy throw.
            this._orgImageHashCode = this.GetImageHashCode(deviceIcon);
            this._orgDeviceName = deviceName;

            this._targetFolder = targetFolder;
            // The path box is filled once here and again on each device change message.
            this.UpdateFolderPath();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Indicate whether the device information was changed or not.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                bool isChanged = false;

                if (this._isIconChanged)
                {
                    isChanged = true;
                }

                // Compares the raw text, so "Player " differs from "Player" until OK trims it.
                if (this.textBoxDeviceName.Text != this._orgDeviceName)
                {
                    isChanged = true;
                }

                return isChanged;
            }
        }

        /// <summary>
        /// Device name the user inputed.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.textBoxDeviceName.Text;
            }
        }

        /// <summary>
        /// Device Image the user selected.
        /// </summary>
        public Image DeviceIcon
        {
            get
            {
                return this.pictureBox_DeviceIcon.Image;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Checks the input format then close this form with ok-result.
        /// If the device name isn't inputed, show warning message and return to this form again.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Trimming is written back so DeviceName returns the trimmed name. A name of only
            // spaces becomes empty and is rejected below.
            this.textBoxDeviceName.Text = this.textBoxDeviceName.Text.Trim();
            // On an empty name the dialog stays open with the original name restored and
            // DialogResult left unset.
            if (String.IsNullOrEmpty(this.textBoxDeviceName.Text))
            {
                // Display the error message.
                MessageBox.Show(Resources.String_NoTargetName,
                    this.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Input label name is empty.
                this.textBoxDeviceName.Text = this._orgDeviceName;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

       /// <summary>
        /// Close this form with Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel, and it is the form's
            // CancelButton, so Esc ends the same way.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Change the icon by calling select icon form.
        /// </summary>
        private void buttonChangeIcon_Click(object sender, EventArgs e)
        {
            // The current image is passed in as the picker's starting point. The picker form is
            // disposed when the block ends.
            using (SelectIconForm form = new SelectIconForm(this.pictureBox_DeviceIcon.Image,
                                                            this._isCdrFolder))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The flag is set on any OK from the picker, so IsChanged becomes true even if
                    // the same image is chosen again.
                    this.pictureBox_DeviceIcon.Image = form.SelectedImage;
                    // Record the icon has changed.
                    this._isIconChanged = true;
                }
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Get the MD5 hash string of image(Bitmap)
        /// </summary>
        private string GetImageHashCode(Image iconImage)
        {
            string hashCode = String.Empty;
            // The image is copied and re-encoded as BMP, so the hash follows pixel content, not
            // the source file format.
            using (Bitmap bmp = new Bitmap(this.pictureBox_DeviceIcon.Image))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);

                    ms.Flush();

                    Byte[] bytes = ms.ToArray();
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    Byte[] result = md5.ComputeHash(bytes);

                    foreach (Byte b in result)
                    {
                        // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving 32
                        // characters; for example, byte 0x0A gives "0a".
                        hashCode += String.Format("{0:x2}", b);
                    }
                }
            }

            return hashCode;
        }

        /// <summary>
        /// WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Device Changed.
                case CommonWindows.WM_DEVICECHANGE:
                    // The context is refreshed before the path is read again, so a reconnected or
                    // removed device is reflected.
                    this._managedPathContext.Refresh();
                    // For a CD folder the path shown at construction is kept.
                    if (!this._isCdrFolder)
                    {
                        this.UpdateFolderPath();
                    }
                    break;

                default:
                    break;
            }

            // The base call always runs, so default message handling continues after the update.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Update folder path.
        /// </summary>
        private void UpdateFolderPath()
        {
            string realPath = this._managedPathContext.GetRealPath(this._targetFolder);
            // Null or empty means the folder cannot be resolved to a connected drive.
            if (realPath == string.Empty || realPath == null)
            {
                this.textBox_FolderPath.Text = Resources.String_NotConnected;
            }
            else
            {
                this.textBox_FolderPath.Text = realPath;
            }
        }
        #endregion
    }
}
