/*
 * Runs a two-page wizard that collects a name, icon, image folder, media size and model for a CD-R
 * target, then turns them into an ITargetDevice. buttonNext_Click validates the input page and
 * copies its values to the confirmation page through UpdateConfirmWaindow. buttonComplite_Click
 * then reads the confirmation page, builds the device and asks the database whether it can be
 * added. ButtonEnabled must run after every page change, because it swaps Next for the completion
 * button and updates the header text and icon. The caller reads TargetSettingInfo and
 * CdrTargetDeviceInfo after the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Zalnodor.Controls;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;
using Zalnodor.Music.COM;

namespace Zalnodor
{
	/// <summary>
	/// ターゲット(書き込み先)初期化のためのWizard画面
	/// </summary>
	public partial class CdrTargetInitWizardForm : Form
	{
		// 楽曲管理DB
		private IMasterDatabase2 _dbMaster;
		/// <summary>
		/// Filled in stages: the model fields by the load handler and model browsing, the icon by
		/// the icon dialog, and the rest by the completion handler.
		/// </summary>
		private CdrTargetSettingInfo _settingInfo = new CdrTargetSettingInfo();
		/// <summary>
		/// Stays null until the completion handler builds a device that the database accepts, and
		/// is set back to null when the database rejects it.
		/// </summary>
		private ITargetDevice _cdrTargetDeviceInfo;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="databaseMaster">楽曲管理ＤＢのインスタンス</param>
		public CdrTargetInitWizardForm(IMasterDatabase2 databaseMaster)
			: this(databaseMaster, Zalnodor.Properties.Resources.String_NewMedia, "640")
		{
		}

		/// <summary>
		/// CD-Rターゲット情報
		/// </summary>
		public CdrTargetSettingInfo TargetSettingInfo
		{
			get
			{
				return _settingInfo;
			}
		}

		/// <summary>
		/// CD-Rターゲット情報
		/// </summary>
		public ITargetDevice CdrTargetDeviceInfo
		{
			get
			{
				return _cdrTargetDeviceInfo;
			}
		}

		/// <summary>
		/// 再設定を行います。
		/// </summary>
		public void RetrySetting()
		{
			// Returns the wizard to the input page exactly as the Back button does, keeping the
			// values already entered.
			buttonBack_Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// Lower bound in megabytes checked by the Next handler; it equals the MinValue given to
		/// the size box in the designer.
		/// </summary>
		private int _minMediaSize = 32;
		private string _defaultName = string.Empty;
		/// <summary>
		/// Model list for CD devices, read once when the form is built; _selectedIndex points into
		/// it, and a negative index means no model was chosen.
		/// </summary>
		private SOLBETORModel[] _models = ModelBrowseForm.GetSOLBETORModels(ModelBrowseForm.DeiveType.CD);
		private int _selectedIndex = 0;

		public CdrTargetInitWizardForm(IMasterDatabase2 databaseMaster, string defaultName, string defaultMediaSize)
		{
			InitializeComponent();

			_dbMaster = databaseMaster;
			// Runs after InitializeComponent so that the controls it fills already exist.
			InitializeControl(defaultName, defaultMediaSize);

			// These blanks are overwritten by the load handler with the first model in _models.
			_settingInfo.modelName = string.Empty;
			_settingInfo.modelType = string.Empty;
		}

		private void InitializeControl(string defaultName, string defaultMediaSize)
		{
			tabControlWizard.SelectedIndex = 0;

			textBoxTargetName.Text = defaultName;
			ixdavoNumericTextBoxMediaSize.Text = defaultMediaSize;
			textBoxFolderPath.Text = string.Empty;
			pictureBoxTargetIcon1.Image = Zalnodor.Properties.CommonImageResource.cd_nomal;

			ButtonEnabled();

			// Kept so that the Next handler can put back a name the user cleared.
			_defaultName = defaultName;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			//何もしない
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			List<string> settingErrors = new List<string>();
			settingErrors.Clear();

			// The trimmed name is written back, so a name of only spaces counts as empty: "  "
			// becomes "" and raises the missing-name error.
			textBoxTargetName.Text = textBoxTargetName.Text.Trim();
			if (textBoxTargetName.Text.Length.Equals(0)) settingErrors.Add(Zalnodor.Properties.Resources.String_NoTargetName);
			if (ixdavoNumericTextBoxMediaSize.ToInteger() < _minMediaSize) settingErrors.Add(Zalnodor.Properties.Resources.String_LowerMediaSize);
			
			// A path that does not name an existing directory, including an empty path, adds the
			// missing-folder error.
			if (Directory.Exists(textBoxFolderPath.Text))
			{
				if (textBoxFolderPath.Text.Length.Equals(0)) settingErrors.Add(Zalnodor.Properties.Resources.String_NoExistFolderPathForCDImage);
			}
			else
			{
				settingErrors.Add(Zalnodor.Properties.Resources.String_NoExistFolderPathForCDImage);
			}

			// With no errors, the confirmation page is refreshed before it is shown; otherwise all
			// errors are joined one per line under a heading into a single message box, and the
			// page does not change.
			if (settingErrors.Count.Equals(0))
			{
				//情報画面を更新
				UpdateConfirmWaindow();

				//ウィザードを進める

				tabControlWizard.SelectedIndex = 1;
				ButtonEnabled();
			}
			else
			{
				string msg = Zalnodor.Properties.Resources.String_FollowingSettingErrorPleaseResetting;
				msg += System.Environment.NewLine;
				foreach (string settingError in settingErrors)
				{
					msg += System.Environment.NewLine;
					msg += settingError;
				}

				MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Only a name that ended up empty is restored to the default; other fields keep
				// what the user typed.
				if (string.IsNullOrEmpty(textBoxTargetName.Text)) textBoxTargetName.Text = _defaultName;
			}
		}

		private void buttonBack_Click(object sender, EventArgs e)
		{
			tabControlWizard.SelectedIndex = 0;
			ButtonEnabled();
		}

		private void buttonComplite_Click(object sender, EventArgs e)
		{
			// The name and icon are read from the confirmation page, which UpdateConfirmWaindow
			// filled when Next succeeded.
			_settingInfo.targetName = labelTargetNameValue.Text;
			_settingInfo.targetIcon = pictureBoxTargetIcon2.Image;
			_settingInfo.folderPath = textBoxFolderPath.Text;
			_settingInfo.mediaFormatMask = FileMask.Audio_Kmf_Kge_Kcf_Jpeg;

			int mediaSize = ixdavoNumericTextBoxMediaSize.ToInteger();
			// A size of -1 from ToInteger is replaced with 640, the same default the one-argument
			// constructor passes.
			if (mediaSize.Equals(-1)) mediaSize = 640;
			_settingInfo.mediaSize = mediaSize;

			// The folder path is converted by ManagedPathContext before it is stored in the
			// device.
			ManagedPathContext context = ManagedPathContext.Create();
			_cdrTargetDeviceInfo = StandardTargetDevice.CreateCDRDevice(
				_settingInfo.targetName, context.GetManagedPath(_settingInfo.folderPath),
				(uint)_settingInfo.mediaSize,
				PictureContents.FromImage(_settingInfo.targetIcon), _settingInfo.mediaFormatMask);

			// When the database refuses the device, reported to the user as a folder already
			// registered, the device is dropped and the wizard returns to the input page;
			// otherwise setting DialogResult closes the modal form.
			if (_dbMaster.TestAddDevice(_cdrTargetDeviceInfo).Equals(false))
			{
				string msg = Zalnodor.Properties.Resources.String_SpecifiedFolderIsAlreadyRegistered + Environment.NewLine + Environment.NewLine
					+ _settingInfo.folderPath;

				MessageBox.Show(msg, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

				_cdrTargetDeviceInfo = null;
				buttonBack_Click(this, EventArgs.Empty);
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}

		private void buttonIconChange_Click(object sender, EventArgs e)
		{
			using (SelectIconForm dlg = new SelectIconForm(pictureBoxTargetIcon1.Image, true))
			{
				DialogResult dlgRes = dlg.ShowDialog();
				if (dlgRes.Equals(DialogResult.OK))
				{
					// The chosen icon goes to both the settings and the input page; the
					// confirmation page later copies it from the input page.
					_settingInfo.targetIcon = dlg.SelectedImage;
					pictureBoxTargetIcon1.Image = _settingInfo.targetIcon;
				}
			}
		}

		private void buttonReferenceFolder_Click(object sender, EventArgs e)
		{
			folderBrowserDialog.Description = Zalnodor.Properties.Resources.String_SelectFolderForCDWritting;
			DialogResult dlgRes = folderBrowserDialog.ShowDialog();
			// Cancelling the folder dialog leaves the typed path unchanged.
			if (dlgRes.Equals(DialogResult.OK)) textBoxFolderPath.Text = folderBrowserDialog.SelectedPath;
		}

		private void UpdateConfirmWaindow()
		{
			labelTargetNameValue.Text = textBoxTargetName.Text;
			pictureBoxTargetIcon2.Image = pictureBoxTargetIcon1.Image;
			labelFolderPathValue.Text = textBoxFolderPath.Text;
			labelMediaSizeValue.Text = ixdavoNumericTextBoxMediaSize.Text + " MB";	// MB(メガバイト)
		}

		private void ButtonEnabled()
		{
			if (tabControlWizard.SelectedIndex.Equals(0))
			{
				buttonBack.Enabled = false;
				buttonNext.Enabled = true;
				buttonNext.Visible = true;
				buttonNext.TabStop = true;
				buttonComplite.Enabled = false;
				buttonComplite.Visible = false;
				buttonComplite.TabStop = false;
				// The header text is taken from a label on the current page.
				labelWizardMessage.Text = labelInputTagerInformation.Text;
				pictureBoxSysIcon.Image = SystemIcons.Information.ToBitmap();
				textBoxTargetName.Focus();
			}
			else
			{
				buttonBack.Enabled = true;
				buttonNext.Enabled = false;
				buttonNext.Visible = false;
				buttonNext.TabStop = false;
				// The completion button takes the place of the hidden Next button.
				buttonComplite.Bounds = buttonNext.Bounds;
				buttonComplite.Enabled = true;
				buttonComplite.Visible = true;
				buttonComplite.TabStop = true;
				labelWizardMessage.Text = labelConfirmContents.Text;
				pictureBoxSysIcon.Image = SystemIcons.Question.ToBitmap();
				buttonComplite.Focus();
			}
		}

		private void CdrTargetInitWizardForm_Load(object sender, EventArgs e)
		{
			// The first model in the list is shown and stored until the user picks another.
			txtModelName.Text = _models[_selectedIndex].ModelName;
			labelModelNameValue.Text = _models[_selectedIndex].ModelName;
			_settingInfo.modelName = _models[_selectedIndex].ModelName;
			_settingInfo.modelType = _models[_selectedIndex].ModelType;

			tabControlWizard.SelectedIndex = 0;
			ButtonEnabled();
		}

		private void btnBrowseModels_Click(object sender, EventArgs e)
		{
			ModelBrowseForm targetModeldlg = new ModelBrowseForm(ModelBrowseForm.DeiveType.CD);

			targetModeldlg.SelectedModelIndex = _selectedIndex;

			if (DialogResult.OK == targetModeldlg.ShowDialog())
			{
				_selectedIndex = targetModeldlg.SelectedModelIndex;

				// A negative index from the browse dialog clears the model and shows the
				// not-specified text instead.
				if (_selectedIndex < 0)
				{
					txtModelName.Text = Zalnodor.Properties.Resources.String_ModelName_NotSpecified;
					labelModelNameValue.Text = Zalnodor.Properties.Resources.String_ModelName_NotSpecified;
					_settingInfo.modelName = string.Empty;
					_settingInfo.modelType = string.Empty;
					return;
				}

				txtModelName.Text = _models[_selectedIndex].ModelName;
				labelModelNameValue.Text = _models[_selectedIndex].ModelName;
				_settingInfo.modelName = _models[_selectedIndex].ModelName;
				_settingInfo.modelType = _models[_selectedIndex].ModelType;
			}
		}
	}
}
