/*
 * Runs a dialog that renames one playlist on the database's current target device, stores that
 * playlist's crossfade attribute row, and previews the fade between two adjacent songs. The
 * constructor decides once, from the device's XML extend property, whether crossfade can be used.
 * OnLoad fills the controls from the stored attribute. OnShown then reads the playlist's song IDs
 * and the filtered song view to fill the fade-out list and check the total duration. The preview
 * pairs combo item i with song ID i + 1, resolves both files through ManagedPathContext and drives
 * a CrossfadePreviewPlayer, whose state events switch the play button and lock the overlap track
 * bar. OK saves the name first and writes the crossfade row only after the rename succeeds, every
 * close resets the player, and volume and mute changes go back to the owner through the callbacks
 * given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.Xml.Serialization;
using Zalnodor.Controls;
using Zalnodor.DataManager;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;
using Zalnodor.Music.Types;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Utility;

namespace Zalnodor
{
    /// <summary>
    /// Dialog that renames a playlist and edits its crossfade settings (on/off, overlap, encoding
    /// quality) for the current target device. It also previews the fade between two adjacent
    /// songs. Crossfade editing is only possible when the device model passes
    /// CrossfadeUtility.IsAvailableModel.
    /// </summary>
    public class PlaylistPropertyForm : Form
    {
        /// <summary>
        /// Database facade used for every read and write. Its TargetDevice is read once, in the
        /// constructor.
        /// </summary>
        private IMasterDatabase2 _dbMaster;
        /// <summary>
        /// Device key copied from the database in the constructor. Every database call and the
        /// TargetDevices lookup use it, and it never changes after that.
        /// </summary>
        private uint _targetId;
        /// <summary>
        /// Starts false and is set only in the constructor. OnShown, buttonOk_Click,
        /// CrossfadeControlEnabled and InitializeCrossfadePreview all branch on it.
        /// </summary>
        private bool _enableCrossfade;
        /// <summary>
        /// Owner callbacks, which may be null. Each call site checks for null first. This one is
        /// invoked only when play starts from the Ready state.
        /// </summary>
        private CrossfadePreviewStartCallback _callbackHandler;
        private CrossfadePreviewVolumeChangedCallback _volumeCallback;
        private CrossfadePreviewMuteChangedCallback _muteCallback;
        /// <summary>
        /// The name the dialog was opened with. It is the key for ReadPlaylistSong and
        /// RenamePlaylist, the base that IsNameChaned compares against, and the text restored when
        /// an empty name is rejected.
        /// </summary>
        private string _orgPlaylistName = string.Empty;
        /// <summary>
        /// Stays empty until InitializeCrossfade runs during OnLoad. The attribute read in
        /// SaveCrossfade and the write both use this ID as their key.
        /// </summary>
        private string _playlistId = string.Empty;
        /// <summary>
        /// Turns each song's stored FILE_DIR into a real directory before it is joined with
        /// FILE_NAME to give a file the preview player can open.
        /// </summary>
        private ManagedPathContext managedPathContext = ManagedPathContext.Create();
        /// <summary>
        /// Starts empty so Count checks in CrossfadeControlEnabled work during OnLoad. The real
        /// song IDs are read only in OnShown.
        /// </summary>
        private IList<string> _playlistSongIds = new List<string>();
        /// <summary>
        /// Created with the form and never replaced. InitializeCrossfadePreview subscribes to its
        /// events, and OnFormClosing resets it.
        /// </summary>
        private CrossfadePreviewPlayer _crossfadePreviewPlayer = new CrossfadePreviewPlayer();

        /// <summary>
        /// Only stores state and reads the device model. The playlist itself is not read here, and
        /// the controls are filled later in OnLoad.
        /// </summary>
        public PlaylistPropertyForm(IMasterDatabase2 dataBaseMaster, string playlistName, int volume, bool mute, CrossfadePreviewStartCallback callback, CrossfadePreviewVolumeChangedCallback volumeCallback, CrossfadePreviewMuteChangedCallback muteCallback)
        {
            // Must come first, because every line below touches controls that are created here. It
            // also wires the change handlers that fire when OnLoad sets values.
            InitializeComponent();

            this.toolTipCrossfadeCaution.ToolTipTitle = Properties.Resources.String_Crossfade;
            this.toolTipCrossfadeCaution.SetToolTip(this.checkBoxCrossfade, Properties.Resources.String_CrossfadeCaution);

            this._dbMaster = dataBaseMaster;

            this._targetId = this._dbMaster.TargetDevice;
            // The text box and the original name start from the same value, so IsNameChaned stays
            // false until the user edits the box.
            this.textBoxPlaylistName.Text = this._orgPlaylistName = playlistName;

            // The callbacks are stored only after the initial volume and mute are applied. Any
            // handler that fires before that point finds them null and skips the owner.
            this.preview_Volume.NowVolumeValue = volume;
            this.preview_Volume.VolumeMute = mute;

            this._callbackHandler = callback;
            this._volumeCallback = volumeCallback;
            this._muteCallback = muteCallback;

            //
            // クロスフェード設定可能かを取得
            // 
            ITargetDevice targetDevice = _dbMaster.TargetDevices[_targetId];
            // GetTargetExtendInfo never returns null. When the property is missing or cannot be
            // parsed, empty model strings reach IsAvailableModel.
            TargetExtendInfo targetExtInfo = GetTargetExtendInfo(targetDevice);
            // Decided once per dialog. When false, every crossfade control is forced off and the
            // settings are never saved.
            if (CrossfadeUtility.IsAvailableModel(targetExtInfo.ModelName, targetExtInfo.ModelType))
                this._enableCrossfade = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            // InitializeCrossfade sets Checked and the track bar Value. This raises CheckedChanged
            // and ValueChanged, so the dependent labels and panel update here. The preview group
            // stays disabled until OnShown has loaded the song IDs.
            InitializeCrossfade();
            // Attaches the collapse and player handlers. On unsupported models it also collapses
            // the preview group, so the form has already shrunk when it first appears.
            InitializeCrossfadePreview();

            // Hidden here because OnShown uses Visible as its "limit already exceeded" flag. The
            // label must start false before that loop runs.
            this.labelErrorMessage.Text = Properties.Resources.String_Message_ThisPlaylistTotalTimeExceedsTheAllowedLimit;
            this.labelErrorMessage.Visible = false;

            // Runs after the controls are filled, so subscribers to the Load event see the stored
            // values.
            base.OnLoad(e);
        }

        /// <summary>
        /// The song list work runs only on supported devices. Otherwise the fade-out combo stays
        /// empty and the preview group stays collapsed and disabled.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (this._enableCrossfade)
            {
                panelCrossfadePreview.MarginTime = 5;
                // Gives the panel the overlap that OnLoad loaded into the track bar, so the
                // drawing matches the slider before the first change.
                panelCrossfadePreview.OverlapTime = this.trackBarCrossFadeTime.Value;

                // The combo's item i is the fade-out song, and _playlistSongIds[i + 1] is the
                // fade-in song. Both lists must list the playlist in the same order.
                _playlistSongIds = _dbMaster.ReadPlaylistSong(this._targetId, this._orgPlaylistName);

                // The view is sorted by LISTSONG_ID. This sort must produce the same order that
                // ReadPlaylistSong returned, or the combo items and the song IDs drift apart.
                using (DataView view = new DataView())
                {
                    // ToTable copies the rows of FilteredView into a new table, so the sort
                    // applied here leaves the shared view unchanged.
                    view.Table = this._dbMaster.FilteredView.ToTable();
                    view.Sort = "LISTSONG_ID";

                    string songName = null;
                    int duration = 0;
                    int totalDuration = 0;
                    for (int idx = 0; idx < view.Count; idx++)
                    {
                        // Duration is read and summed for every row. The song name is listed for
                        // every row except the last, which has nothing after it to fade into.
                        songName = (string)view[idx]["SONG_NAME"];
                        duration = (int)view[idx]["DURATION"];
                        if (idx < view.Count - 1)
                        {
                            this.comboBoxFadeOutSongName.Items.Add(songName);
                        }
                        // Once the running total passes 4800 the warning is shown and summing
                        // stops. Example: durations 3000 and 2000 give 5000 at the second row, and
                        // later rows are not added.
                        if (labelErrorMessage.Visible == false)
                        {
                            totalDuration += duration;
                            if (4800 < totalDuration)
                            {
                                this.labelErrorMessage.Visible = true;
                            }
                        }
                    }
                    // Disposing the DataView does not dispose the table copied by ToTable, so it
                    // is released here.
                    view.Table.Dispose();
                }

                if (this.comboBoxFadeOutSongName.Items.Count > 0)
                {
                    // Selecting index 0 raises SelectedIndexChanged, which loads the first pair
                    // into the player and sets the preview buttons before the dialog is used.
                    this.comboBoxFadeOutSongName.SelectedIndex = 0;
                }

                // At least two songs are needed to preview a fade. Otherwise the group stays
                // disabled whatever the check box says.
                if (this._playlistSongIds.Count <= 1)
                {
                    this.groupBoxPreview.Enabled = false;
                }
                else
                {
                    this.groupBoxPreview.Enabled = this.checkBoxCrossfade.Checked;
                }
            }

            base.OnShown(e);
        }

        #region PlaylistName

        /// <summary>
        /// Exact, case-sensitive comparison. A case-only rename reports true here, although
        /// SavePlaylistName does not send it to the database.
        /// </summary>
        public bool IsNameChaned
        {
            get
            {
                if (this._orgPlaylistName != this.textBoxPlaylistName.Text)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the current text of the box. After a successful OK it holds the trimmed name
        /// that SavePlaylistName saved.
        /// </summary>
        public string PlaylistName
        {
            get
            {
                return this.textBoxPlaylistName.Text;
            }
        }

        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_crossfadePreviewPlayer != null)
            {
                // Runs on every close, whether by OK, Cancel or the window frame, so preview
                // playback never outlives the dialog.
                _crossfadePreviewPlayer.ResetPlayer();
            }

            // Called after the reset, so the Closing event still fires for subscribers.
            base.OnFormClosing(e);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The rename goes first. If it fails the dialog stays open and the crossfade settings
            // are not written. SaveCrossfade still addresses the playlist through _playlistId,
            // which was looked up by the original name.
            if (!SavePlaylistName())
            {
                return;
            }

            if (this._enableCrossfade)
            {
                // Runs only when the rename was skipped or succeeded, because a failed
                // SavePlaylistName returned earlier.
                SaveCrossfade();
            }

            this.DialogResult = DialogResult.OK;
            // Close raises OnFormClosing, which resets the preview player before the dialog goes
            // away.
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel is also the form's CancelButton, so pressing Escape takes this same
            // path.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Binds the quality list, loads the stored crossfade attribute into the controls and
        /// applies the enable rules. OnShown later reads the track bar value set here.
        /// </summary>
        private void InitializeCrossfade()
        {
            WmaEncoder wmaEncoder = new WmaEncoder();
            IList<WmaProfileInfo> list = wmaEncoder.GetStandardWmaProfileInfo(
                Properties.Resources.String_Quality_128kbps,
                Properties.Resources.String_Quality_96kbps,
                Properties.Resources.String_Quality_64kbps);
            // After this binding, SelectedValue is matched against the Bitrate member of each
            // WmaProfileInfo, not against the displayed text.
            this.comboBoxQuality.DataSource = list;
            this.comboBoxQuality.DisplayMember = "DisplayText";
            this.comboBoxQuality.ValueMember = "Bitrate";

            // Looked up by the text box, which still holds the original name at this point because
            // OnLoad runs before any user input.
            this._playlistId = this._dbMaster.GetPlaylistID(this._targetId, this.textBoxPlaylistName.Text);
            // Attribute key (2001, 1) must match the one in SaveCrossfade. INT_VALUE1 > 0 means
            // on, INT_VALUE2 is the overlap and INT_VALUE3 the bitrate. The stored overlap must
            // lie within the track bar range 0..20, or setting Value throws
            // ArgumentOutOfRangeException.
            PlaylistAttTableInfo att = this._dbMaster.GetPlaylistTableInfo(this._targetId, this._playlistId, 2001, 1);
            if (att != null)
            {
                // Example: a stored INT_VALUE1 of 2 counts as on, and 0 counts as off.
                this.checkBoxCrossfade.Checked = (att.INT_VALUE1) > 0 ? true : false;
                this.trackBarCrossFadeTime.Value = att.INT_VALUE2;
                this.comboBoxQuality.SelectedValue = att.INT_VALUE3;
            }
            else
            {
                // Defaults when nothing is stored: off, overlap 10, 128 kbps.
                this.checkBoxCrossfade.Checked = false;
                this.trackBarCrossFadeTime.Value = 10;
                this.comboBoxQuality.SelectedValue = 128;
            }

            // Called directly because setting Checked or Value to the value a control already
            // holds raises no change event. Example: the default overlap 10 equals the designer
            // value 10, so ValueChanged never fires.
            UpdateNowOverlapTime();
            CrossfadeControlEnabled();
        }

        private void checkBoxCrossfade_CheckedChanged(object sender, EventArgs e)
        {
            CrossfadeControlEnabled();
        }

        private void trackBarCrossFadeTime_ValueChanged(object sender, EventArgs e)
        {
            UpdateNowOverlapTime();
            // Keeps the panel drawing in step with the slider. The player receives the overlap
            // only when files are set and when play starts.
            UpdateCrossfadePanel();
        }

        /// <summary>
        /// Applies the check box state to every dependent control. It is called from
        /// InitializeCrossfade and from each CheckedChanged.
        /// </summary>
        private void CrossfadeControlEnabled()
        {
            // Clearing Checked raises CheckedChanged, which re-enters this method once. The second
            // pass finds it already unchecked.
            if (!this._enableCrossfade)
            {
                this.checkBoxCrossfade.Checked = false;
                this.checkBoxCrossfade.Enabled = false;
            }

            bool enabled = this.checkBoxCrossfade.Checked;
            this.labelOverlap.Enabled = enabled;
            this.trackBarCrossFadeTime.Enabled = enabled;
            this.labelTime0.Enabled = enabled;
            this.labelTimeMax.Enabled = enabled;
            this.labelTimeUint.Enabled = enabled;
            this.labelQuality.Enabled = enabled;
            this.comboBoxQuality.Enabled = enabled;
            this.labelNowOverlapTime.Enabled = enabled;
            if (this._playlistSongIds.Count <= 1)
            {
                this.groupBoxPreview.Enabled = false;
            }
            else
            {
                // Enabling the group does not enable the play button. PreviewButtonEnabled
                // controls that separately, based on the player's IsReady.
                this.groupBoxPreview.Enabled = enabled;
            }

            // Stops a running preview when crossfade is switched off. The handler ignores its
            // MouseEventArgs, so null is accepted, and in the Playing state it calls Stop.
            if (!enabled && this.preview_ButtonPlayPause.Checked)
            {
                preview_ButtonPlayPause_MouseUp(this, null);
            }
        }

        private void UpdateNowOverlapTime()
        {
            string text = string.Empty;
            // Values 0 and 1 use the singular format, 2 and above the plural. Example: 1 shows the
            // singular text and 12 the plural.
            if (this.trackBarCrossFadeTime.Value > 1)
            {
                text = string.Format(Properties.Resources.String_Format_Seconds, trackBarCrossFadeTime.Value);
            }
            else
            {
                text = string.Format(Properties.Resources.String_Format_Second, trackBarCrossFadeTime.Value);
            }

            // The parentheses are added here, so the resource formats hold only the number text.
            this.labelNowOverlapTime.Text = "(" + text + ")";
        }

        /// <summary>
        /// Reads the device's XML ExtendProperty into a TargetExtendInfo with XmlSerializer. The
        /// model strings are preset to empty so that a missing or unparsable property still gives
        /// non-null fields.
        /// </summary>
        private TargetExtendInfo GetTargetExtendInfo(ITargetDevice target)
        {
            TargetExtendInfo extInfo = new TargetExtendInfo();
            extInfo.ModelName = "";
            extInfo.ModelType = "";
            // A missing or unparsable ExtendProperty is not an error. Parse failures are swallowed
            // and the blank info is returned.
            if (target.ExtendProperty != null && target.ExtendProperty != "")
            {
                try
                {
                    using (StringReader sr = new StringReader(target.ExtendProperty))
                    {
                        // The serializer is built from the runtime type of the blank instance,
                        // which is TargetExtendInfo.
                        XmlSerializer serializer = new XmlSerializer(extInfo.GetType());
                        // On success, the deserialized object replaces the blank instance as a
                        // whole, including the preset empty strings.
                        extInfo = (TargetExtendInfo)serializer.Deserialize(sr);
                    }
                }
                catch
                {
                }
            }

            return extInfo;
        }

        /// <summary>
        /// Trims, checks and applies the rename. Returning false keeps the dialog open and skips
        /// the crossfade save.
        /// </summary>
        private bool SavePlaylistName()
        {
            bool ret = true;
            // The trimmed text is written back, so PlaylistName and IsNameChaned see the trimmed
            // name.
            this.textBoxPlaylistName.Text = this.textBoxPlaylistName.Text.Trim();
            if (string.IsNullOrEmpty(this.textBoxPlaylistName.Text))
            {
                MessageBox.Show(Properties.Resources.String_AutoPlaylist_NoPlaylistName, this.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // An empty name restores the original and returns false, which keeps the dialog
                // open.
                this.textBoxPlaylistName.Text = this._orgPlaylistName;
                return false;
            }

            // Case-insensitive comparison, so a change of letter case only is not sent to
            // RenamePlaylist.
            if (this._orgPlaylistName.ToLower() != this.textBoxPlaylistName.Text.ToLower())
            {
                // Example: renaming "Mix" to "MIX" gives equal lower-case strings, so
                // RenamePlaylist is skipped and the method returns true.
                try
                {
                    this._dbMaster.RenamePlaylist(this._targetId, this._orgPlaylistName, this.textBoxPlaylistName.Text);
                }
                catch (MusicRecordException exc)
                {
                    // Only a duplicate name gets a message. Other MusicRecordException types still
                    // fail the save, but silently.
                    if (exc.errorType == MusicRecordException.ErrorType.PK_VIOLATION)
                    {
                        MessageBox.Show(Properties.Resources.String_SamePlaylistNameError, AssemblyInfoAccesser.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    // Any MusicRecordException leaves the name unsaved. Exceptions of other types
                    // are not caught here and leave the click handler.
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Compares the controls with the stored attribute row and writes the row through
        /// SetPlaylistAtt only when something differs. It returns true on every path, and
        /// buttonOk_Click ignores the result.
        /// </summary>
        private bool SaveCrossfade()
        {
            bool ret = true;
            // Nothing is written unless a value differs from the stored row. With no stored row
            // and the box unchecked, no row is created.
            bool changed = false;
            bool infoChanged = false;

            PlaylistAttTableInfo att = this._dbMaster.GetPlaylistTableInfo(this._targetId, this._playlistId, 2001, 1);
            if (att != null)
            {
                // Example: stored INT_VALUE1 of 0 with the box ticked gives a mismatch, so
                // INT_VALUE1 becomes 1 and changed is set.
                if (this.checkBoxCrossfade.Checked != ((att.INT_VALUE1) > 0 ? true : false))
                {
                    changed = true;
                    att.INT_VALUE1 = this.checkBoxCrossfade.Checked ? 1 : 0;
                }
                if (this.trackBarCrossFadeTime.Value != att.INT_VALUE2)
                {
                    changed = true;
                    // INT_VALUE4 is raised when the overlap or quality changes or a new row is
                    // made. Toggling only on/off leaves it as stored.
                    infoChanged = true;
                    att.INT_VALUE2 = this.trackBarCrossFadeTime.Value;
                }
                // SelectedValue is the Bitrate member of the bound WmaProfileInfo and must unbox
                // to int.
                if ((int)this.comboBoxQuality.SelectedValue != att.INT_VALUE3)
                {
                    changed = true;
                    infoChanged = true;
                    att.INT_VALUE3 = (int)this.comboBoxQuality.SelectedValue;
                }
            }
            else
            {
                if (this.checkBoxCrossfade.Checked)
                {
                    changed = true;
                    infoChanged = true;
                    // Every field of a new row comes from the controls. Because infoChanged is
                    // true, INT_VALUE4 is also set to 1 below.
                    att = new PlaylistAttTableInfo();
                    att.INT_VALUE1 = 1;
                    att.INT_VALUE2 = this.trackBarCrossFadeTime.Value;
                    att.INT_VALUE3 = (int)this.comboBoxQuality.SelectedValue;
                }
            }

            if (changed)
            {
                if (infoChanged)
                {
                    // Example: stored on, overlap 10, 128 and the user moves the overlap to 12.
                    // INT_VALUE2 becomes 12 and INT_VALUE4 becomes 1. If the user only clears the
                    // box, INT_VALUE1 becomes 0 and INT_VALUE4 keeps its stored value.
                    att.INT_VALUE4 = 1;
                }

                this._dbMaster.SetPlaylistAtt(this._targetId, this._playlistId, 2001, 1,
                    att.IntValues, att.StrValues);

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Subscribes this form to the preview group and the player, and gives the player the
        /// volume that was set in the constructor.
        /// </summary>
        private void InitializeCrossfadePreview()
        {
            this.groupBoxPreview.CollapseChanged += new IxdavoCollapsibleGroupBox.GroupBoxCollapsedEventHandler(groupBoxPreview_CollapseChanged);

            // Copies the constructor's volume once. Later changes arrive through
            // preview_Volume_OnVolumeChanged.
            this._crossfadePreviewPlayer.Volume = this.preview_Volume.NowVolumeValue;

            this._crossfadePreviewPlayer.PlayStateChanged += new CrossfadePreviewPlayer.PlayStateChangedEventHandler(_crossfadePreviewPlayer_PlayStateChanged);
            this._crossfadePreviewPlayer.OnCurrentPositionChanged += new CrossfadeCurrentPositionChangedEventHandler(_crossfadePreviewPlayer_OnCurrentPositionChanged);

            if (!this._enableCrossfade)
            {
                this.groupBoxPreview.Enabled = false;
                // On unsupported models the preview is collapsed here. The CollapseChanged handler
                // is already attached, so the form shrinks by the group's height.
                this.groupBoxPreview.Collapsed = true;
            }
        }

        /// <summary>
        /// Example: with DiffHeight 120, collapsing changes a form height of 400 to 280, and
        /// expanding brings it back to 400.
        /// </summary>
        private void groupBoxPreview_CollapseChanged(GroupBoxCollapsedEventArgs e)
        {
            if (e.Collapsed)
            {
                // Grows or shrinks the form by the group's height change so the controls below
                // keep their places.
                this.Height -= e.DiffHeight;
            }
            else
            {
                this.Height += e.DiffHeight;
            }
        }

        /// <summary>
        /// Resolves the selected fade-out song and the next song to file paths, shows the fade-in
        /// name and hands both files and the current overlap to the player. It returns false when
        /// either file is missing or the player rejects them. Its only caller ignores the result.
        /// </summary>
        private bool UpdateCrossfadePreviewInfo()
        {
            bool ret = true;

            // No selection (an empty or single-song playlist) leaves the preview untouched.
            if (this.comboBoxFadeOutSongName.SelectedIndex < 0)
            {
                return true;
            }

            string inSongName = string.Empty;
            string inSongFile = string.Empty;

            if (this.comboBoxFadeOutSongName.SelectedIndex < this._playlistSongIds.Count)
            {
                // Example: with IDs [a, b, c] and selected index 1, the fade-out song is b and the
                // fade-in song is c.
                string inSongId = this._playlistSongIds[this.comboBoxFadeOutSongName.SelectedIndex + 1];
                ISongInfo inSongInfo = this._dbMaster.FindSongByID(this._targetId, inSongId);
                if (inSongInfo != null)
                {
                    inSongName = inSongInfo.SONG_NAME;
                    string inSongDir = this.managedPathContext.GetRealPath(inSongInfo.FILE_DIR);
                    inSongFile = Path.Combine(inSongDir, inSongInfo.FILE_NAME);
                }
            }
            this.labelFadeInSongName.Text = inSongName;

            // Read before SetPreviewFileInfo, so the state that held for the old pair decides
            // whether to stop playback or only rewind the cursor.
            CrossfadePreviewPlayState playState = this._crossfadePreviewPlayer.PlayState;

            try
            {
                string outSongFile = GetSongFileName(comboBoxFadeOutSongName.SelectedIndex);
                // Both files must exist on disk. An unresolved fade-in song leaves its path empty,
                // which fails this check and returns false.
                if (File.Exists(outSongFile) && File.Exists(inSongFile))
                {
                    ret = this._crossfadePreviewPlayer.SetPreviewFileInfo(outSongFile, inSongFile, this.trackBarCrossFadeTime.Value);
                }
                else
                {
                    ret = false;
                }

                // A preview that is playing when the selection changes is stopped through the
                // play/pause handler. Otherwise the cursor is hidden and rewound.
                if (playState == CrossfadePreviewPlayState.Playing)
                {
                    preview_ButtonPlayPause_MouseUp(this, null);
                }
                else
                {
                    panelCrossfadePreview.EnableCursol = false;
                    panelCrossfadePreview.CurrentTime = 0;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Runs on every selection change, including the ones made by code in OnShown and by the
        /// forward and backward buttons.
        /// </summary>
        private void comboBoxFadeOutSongName_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCrossfadePreviewInfo();
            PreviewButtonEnabled();
        }

        /// <summary>
        /// Returns the resolved path of the song at index, or an empty string when the index is
        /// past the end or the ID is not found. File.Exists returns false for an empty string.
        /// </summary>
        private string GetSongFileName(int index)
        {
            string fileName = string.Empty;

            if (index < this._playlistSongIds.Count)
            {
                string songId = this._playlistSongIds[index];
                ISongInfo songInfo = this._dbMaster.FindSongByID(this._targetId, songId);
                if (songInfo != null)
                {
                    string dir = this.managedPathContext.GetRealPath(songInfo.FILE_DIR);
                    fileName = Path.Combine(dir, songInfo.FILE_NAME);
                }
            }

            return fileName;
        }

        /// <summary>
        /// Mirrors the player's state in the button, cursor, tooltip and track bar. Any state other
        /// than Playing or Stop leaves them as they are.
        /// </summary>
        private void _crossfadePreviewPlayer_PlayStateChanged(CrossfadePreviewPlayStateChangedEventArgs e)
        {
            switch (e.PlayState)
            {
                case CrossfadePreviewPlayState.Playing:
                    this.preview_ButtonPlayPause.Checked = true;
                    panelCrossfadePreview.CurrentTime = 0;
                    panelCrossfadePreview.EnableCursol = true;
                    this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonPlayPause, Properties.Resources.String_Player_Stop);
                    // The overlap cannot change while playing. Only Stop unlocks the track bar.
                    trackBarCrossFadeTime.Enabled = false;
                    break;
                case CrossfadePreviewPlayState.Stop:
                    this.preview_ButtonPlayPause.Checked = false;
                    panelCrossfadePreview.EnableCursol = false;
                    panelCrossfadePreview.CurrentTime = 0;
                    this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonPlayPause, Properties.Resources.String_Player_Play);
                    trackBarCrossFadeTime.Enabled = true;
                    break;
            }
        }

        private void _crossfadePreviewPlayer_OnCurrentPositionChanged(object sender, CrossfadePreviewCurrentPositionChangedEventArgs e)
        {
            // Copies each position the player reports into the panel. The panel's EnableCursol
            // flag is set only by the state handler.
            panelCrossfadePreview.CurrentTime = e.CurrentPosition;
        }

        /// <summary>
        /// Branches on the player's state, not on the button's Checked value. The button has
        /// AutoCheck off, so Checked changes only in the PlayStateChanged handler. Any other state
        /// does nothing.
        /// </summary>
        private void preview_ButtonPlayPause_MouseUp(object sender, MouseEventArgs e)
        {
            switch (this._crossfadePreviewPlayer.PlayState)
            {
                // First play after files are prepared: the owner's start callback runs before
                // playback begins. Replays from Stop do not call it.
                case CrossfadePreviewPlayState.Ready:
                    if (_callbackHandler != null)
                    {
                        _callbackHandler();
                    }
                    // The overlap is pushed on every start because the track bar may have moved
                    // since the files were prepared.
                    _crossfadePreviewPlayer.OverlapTime = this.trackBarCrossFadeTime.Value;
                    _crossfadePreviewPlayer.Play(false);
                    break;
                case CrossfadePreviewPlayState.Playing:
                    // The button check mark and the track bar lock are cleared by
                    // _crossfadePreviewPlayer_PlayStateChanged when the player reports Stop.
                    _crossfadePreviewPlayer.Stop();
                    this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonPlayPause, Properties.Resources.String_Player_Play);
                    break;
                case CrossfadePreviewPlayState.Stop:
                    this._crossfadePreviewPlayer.OverlapTime = this.trackBarCrossFadeTime.Value;
                    this._crossfadePreviewPlayer.Play(false);
                    this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonPlayPause, Properties.Resources.String_Player_Stop);
                    break;
            }
        }

        private void preview_ButtonForward_Click(object sender, EventArgs e)
        {
            // PreviewButtonEnabled disables Forward at the last item, so this guard is normally
            // reached only with a later item available.
            if (this.comboBoxFadeOutSongName.SelectedIndex < this.comboBoxFadeOutSongName.Items.Count)
            {
                // Changing SelectedIndex raises SelectedIndexChanged, which reloads the preview
                // pair before the buttons are updated.
                this.comboBoxFadeOutSongName.SelectedIndex++;
            }

            PreviewButtonEnabled();
        }

        private void preview_ButtonBackward_Click(object sender, EventArgs e)
        {
            if (this.comboBoxFadeOutSongName.SelectedIndex > 0)
            {
                this.comboBoxFadeOutSongName.SelectedIndex--;
            }

            PreviewButtonEnabled();
        }

        private void PreviewButtonEnabled()
        {
            // Play is available only once the player reports its files are ready.
            if (_crossfadePreviewPlayer.IsReady)
            {
                this.preview_ButtonPlayPause.Enabled = true;
            }
            else
            {
                this.preview_ButtonPlayPause.Enabled = false;
            }

            // Example: with three items, index 0 enables only Forward, index 2 enables only
            // Backward, and index 1 enables both. With one item both are disabled.
            if (this.comboBoxFadeOutSongName.Items.Count < 2)
            {
                this.preview_ButtonForward.Enabled = false;
                this.preview_ButtonBackward.Enabled = false;
            }
            else if (this.comboBoxFadeOutSongName.SelectedIndex == 0)
            {
                this.preview_ButtonForward.Enabled = true;
                this.preview_ButtonBackward.Enabled = false;
            }
            else if (this.comboBoxFadeOutSongName.SelectedIndex == (this.comboBoxFadeOutSongName.Items.Count - 1))
            {
                this.preview_ButtonForward.Enabled = false;
                this.preview_ButtonBackward.Enabled = true;
            }
            else
            {
                this.preview_ButtonForward.Enabled = true;
                this.preview_ButtonBackward.Enabled = true;
            }
        }

        private void UpdateCrossfadePanel()
        {
            panelCrossfadePreview.OverlapTime = trackBarCrossFadeTime.Value;
        }

        private void preview_Volume_OnVolumeChanged(object sender, VolumeChangedEvent volumeChanged)
        {
            // Moving the volume always unmutes the player before the owner is told the new value.
            this._crossfadePreviewPlayer.VolumeMute = false;
            this._crossfadePreviewPlayer.Volume = volumeChanged.VolumeValue;
            // The tooltip shows the plain number. For example, a volume of 50 shows "50".
            this.toolTipPlaylistProperty.SetToolTip(this.preview_Volume, volumeChanged.VolumeValue.ToString());


            // コールバック呼出し
            if (_volumeCallback != null)
            {
                _volumeCallback(volumeChanged.VolumeValue);
            }
        }

        private void preview_Volume_MuteChanged(object sender, VolumeMuteEventArgs muteChanged)
        {
            // Passes the mute flag on as it is. Unlike a volume change, this leaves the player's
            // volume untouched.
            this._crossfadePreviewPlayer.VolumeMute = muteChanged.Mute;

            // コールバック呼出し
            if (_muteCallback != null)
            {
                _muteCallback(muteChanged.Mute);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the two ToolTip components created in InitializeComponent. Dispose releases them.
        /// </summary>
        private IContainer components = null;

        private Label labelPlaylistName;
        private TextBox textBoxPlaylistName;
        private Button buttonOk;
        private Button buttonCancel;
        private GroupBox groupBoxPlyalistInfo;
        private GroupBox groupBoxCrossfade;
        private CheckBox checkBoxCrossfade;
        private ComboBox comboBoxQuality;
        private Label labelQuality;
        private TrackBar trackBarCrossFadeTime;
        private Label labelOverlap;
        private Label labelTimeMax;
        private Label labelTime0;
        private IxdavoImageButton preview_ButtonBackward;
        private IxdavoImageButton preview_ButtonForward;
        private IxdavoImageButton preview_ButtonPlayPause;
        private ComboBox comboBoxFadeOutSongName;
        private IxdavoCollapsibleGroupBox groupBoxPreview;
        private PictureBox pictureBox1;
        private Label labelFadeInSongName;
        private Label labelFadeInSong;
        private Label labelFadeOutSong;
        private Label labelNowOverlapTime;
        private IxdavoCrossfadePreviewPanel panelCrossfadePreview;
        private IxdavoVolume preview_Volume;
        private ToolTip toolTipPlaylistProperty;
        private Label labelTimeUint;
        private Label labelErrorMessage;
        private ToolTip toolTipCrossfadeCaution;

        /// <summary>
        /// Disposes components, which are the two tool tips, and then the base form, which disposes
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, applies the localized layout from the form's resources and wires
        /// the event handlers used above. The track bar range 0 to 20 set here limits the overlap
        /// values that InitializeCrossfade can load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlaylistPropertyForm));
            this.labelPlaylistName = new Label();
            this.textBoxPlaylistName = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.groupBoxPlyalistInfo = new GroupBox();
            this.groupBoxCrossfade = new GroupBox();
            this.labelErrorMessage = new Label();
            this.labelTimeUint = new Label();
            this.labelNowOverlapTime = new Label();
            this.groupBoxPreview = new IxdavoCollapsibleGroupBox();
            this.preview_Volume = new IxdavoVolume();
            this.panelCrossfadePreview = new IxdavoCrossfadePreviewPanel();
            this.labelFadeInSong = new Label();
            this.labelFadeOutSong = new Label();
            this.pictureBox1 = new PictureBox();
            this.labelFadeInSongName = new Label();
            this.preview_ButtonPlayPause = new IxdavoImageButton();
            this.comboBoxFadeOutSongName = new ComboBox();
            this.preview_ButtonForward = new IxdavoImageButton();
            this.preview_ButtonBackward = new IxdavoImageButton();
            this.comboBoxQuality = new ComboBox();
            this.labelQuality = new Label();
            this.trackBarCrossFadeTime = new TrackBar();
            this.labelOverlap = new Label();
            this.labelTimeMax = new Label();
            this.labelTime0 = new Label();
            this.checkBoxCrossfade = new CheckBox();
            this.toolTipPlaylistProperty = new ToolTip(this.components);
            this.toolTipCrossfadeCaution = new ToolTip(this.components);
            this.groupBoxPlyalistInfo.SuspendLayout();
            this.groupBoxCrossfade.SuspendLayout();
            this.groupBoxPreview.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.trackBarCrossFadeTime)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPlaylistName
            // 
            resources.ApplyResources(this.labelPlaylistName, "labelPlaylistName");
            this.labelPlaylistName.Name = "labelPlaylistName";
            // 
            // textBoxPlaylistName
            // 
            resources.ApplyResources(this.textBoxPlaylistName, "textBoxPlaylistName");
            this.textBoxPlaylistName.Name = "textBoxPlaylistName";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxPlyalistInfo
            // 
            resources.ApplyResources(this.groupBoxPlyalistInfo, "groupBoxPlyalistInfo");
            this.groupBoxPlyalistInfo.Controls.Add(this.textBoxPlaylistName);
            this.groupBoxPlyalistInfo.Controls.Add(this.labelPlaylistName);
            this.groupBoxPlyalistInfo.Name = "groupBoxPlyalistInfo";
            this.groupBoxPlyalistInfo.TabStop = false;
            // 
            // groupBoxCrossfade
            // 
            resources.ApplyResources(this.groupBoxCrossfade, "groupBoxCrossfade");
            this.groupBoxCrossfade.Controls.Add(this.labelErrorMessage);
            this.groupBoxCrossfade.Controls.Add(this.labelTimeUint);
            this.groupBoxCrossfade.Controls.Add(this.labelNowOverlapTime);
            this.groupBoxCrossfade.Controls.Add(this.groupBoxPreview);
            this.groupBoxCrossfade.Controls.Add(this.comboBoxQuality);
            this.groupBoxCrossfade.Controls.Add(this.labelQuality);
            this.groupBoxCrossfade.Controls.Add(this.trackBarCrossFadeTime);
            this.groupBoxCrossfade.Controls.Add(this.labelOverlap);
            this.groupBoxCrossfade.Controls.Add(this.labelTimeMax);
            this.groupBoxCrossfade.Controls.Add(this.labelTime0);
            this.groupBoxCrossfade.Controls.Add(this.checkBoxCrossfade);
            this.groupBoxCrossfade.Name = "groupBoxCrossfade";
            this.groupBoxCrossfade.TabStop = false;
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.ForeColor = Color.Red;
            resources.ApplyResources(this.labelErrorMessage, "labelErrorMessage");
            this.labelErrorMessage.Name = "labelErrorMessage";
            // 
            // labelTimeUint
            // 
            resources.ApplyResources(this.labelTimeUint, "labelTimeUint");
            this.labelTimeUint.Name = "labelTimeUint";
            // 
            // labelNowOverlapTime
            // 
            resources.ApplyResources(this.labelNowOverlapTime, "labelNowOverlapTime");
            this.labelNowOverlapTime.Name = "labelNowOverlapTime";
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Collapsed = false;
            this.groupBoxPreview.Controls.Add(this.preview_Volume);
            this.groupBoxPreview.Controls.Add(this.panelCrossfadePreview);
            this.groupBoxPreview.Controls.Add(this.labelFadeInSong);
            this.groupBoxPreview.Controls.Add(this.labelFadeOutSong);
            this.groupBoxPreview.Controls.Add(this.pictureBox1);
            this.groupBoxPreview.Controls.Add(this.labelFadeInSongName);
            this.groupBoxPreview.Controls.Add(this.preview_ButtonPlayPause);
            this.groupBoxPreview.Controls.Add(this.comboBoxFadeOutSongName);
            this.groupBoxPreview.Controls.Add(this.preview_ButtonForward);
            this.groupBoxPreview.Controls.Add(this.preview_ButtonBackward);
            this.groupBoxPreview.FrameColor = Color.FromArgb(208, 208, 191);
            this.groupBoxPreview.ImageMinus = (Image)(resources.GetObject("groupBoxPreview.ImageMinus"));
            this.groupBoxPreview.ImagePlus = (Image)(resources.GetObject("groupBoxPreview.ImagePlus"));
            resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.TabStop = false;
            // 
            // preview_Volume
            // 
            this.preview_Volume.BackColor = Color.Transparent;
            resources.ApplyResources(this.preview_Volume, "preview_Volume");
            this.preview_Volume.HoverVolumeKnobImage = (Image)(resources.GetObject("preview_Volume.HoverVolumeKnobImage"));
            this.preview_Volume.InactiveVolumeKnobImage = (Image)(resources.GetObject("preview_Volume.InactiveVolumeKnobImage"));
            this.preview_Volume.MaxVolumeValue = 100;
            this.preview_Volume.MinimumSize = new Size(134, 0);
            this.preview_Volume.MinVolumeValue = 0;
            this.preview_Volume.Name = "preview_Volume";
            this.preview_Volume.NormalVolumeKnobImage = (Image)(resources.GetObject("preview_Volume.NormalVolumeKnobImage"));
            this.preview_Volume.NowVolumeValue = 50;
            this.preview_Volume.PressedVolumeKnobImage = (Image)(resources.GetObject("preview_Volume.PressedVolumeKnobImage"));
            this.preview_Volume.TabStop = false;
            this.toolTipPlaylistProperty.SetToolTip(this.preview_Volume, resources.GetString("preview_Volume.ToolTip"));
            this.preview_Volume.VolumeBarImage = (Image)(resources.GetObject("preview_Volume.VolumeBarImage"));
            this.preview_Volume.VolumeBarMuteImage = (Image)(resources.GetObject("preview_Volume.VolumeBarMuteImage"));
            this.preview_Volume.VolumeControlToolTipText = null;
            this.preview_Volume.VolumeMute = false;
            this.preview_Volume.OnVolumeChanged += new IxdavoVolume.VolumeChangedEventHandler(this.preview_Volume_OnVolumeChanged);
            this.preview_Volume.MuteChanged += new IxdavoVolume.VolumeMuteChangedEventhandler(this.preview_Volume_MuteChanged);
            // 
            // panelCrossfadePreview
            // 
            this.panelCrossfadePreview.BackColor = SystemColors.Control;
            this.panelCrossfadePreview.CurrentTime = 0D;
            this.panelCrossfadePreview.EnableCursol = false;
            this.panelCrossfadePreview.FrameColor = Color.FromArgb(208, 208, 191);
            resources.ApplyResources(this.panelCrossfadePreview, "panelCrossfadePreview");
            this.panelCrossfadePreview.MarginTime = 5;
            this.panelCrossfadePreview.Name = "panelCrossfadePreview";
            this.panelCrossfadePreview.OverlapTime = 10;
            this.panelCrossfadePreview.TabStop = false;
            this.panelCrossfadePreview.Volume = 0;
            // 
            // labelFadeInSong
            // 
            resources.ApplyResources(this.labelFadeInSong, "labelFadeInSong");
            this.labelFadeInSong.Name = "labelFadeInSong";
            // 
            // labelFadeOutSong
            // 
            resources.ApplyResources(this.labelFadeOutSong, "labelFadeOutSong");
            this.labelFadeOutSong.Name = "labelFadeOutSong";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // labelFadeInSongName
            // 
            this.labelFadeInSongName.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelFadeInSongName, "labelFadeInSongName");
            this.labelFadeInSongName.Name = "labelFadeInSongName";
            // 
            // preview_ButtonPlayPause
            // 
            this.preview_ButtonPlayPause.AllowClick = true;
            this.preview_ButtonPlayPause.AutoCheck = false;
            this.preview_ButtonPlayPause.BackColor = Color.Transparent;
            this.preview_ButtonPlayPause.Checked = false;
            this.preview_ButtonPlayPause.CheckedHoverImage = (Image)(resources.GetObject("preview_ButtonPlayPause.CheckedHoverImage"));
            this.preview_ButtonPlayPause.CheckedInactiveImage = (Image)(resources.GetObject("preview_ButtonPlayPause.CheckedInactiveImage"));
            this.preview_ButtonPlayPause.CheckedNormalImage = (Image)(resources.GetObject("preview_ButtonPlayPause.CheckedNormalImage"));
            this.preview_ButtonPlayPause.CheckedPressImage = (Image)(resources.GetObject("preview_ButtonPlayPause.CheckedPressImage"));
            resources.ApplyResources(this.preview_ButtonPlayPause, "preview_ButtonPlayPause");
            this.preview_ButtonPlayPause.Name = "preview_ButtonPlayPause";
            this.preview_ButtonPlayPause.RegionStyle = IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.preview_ButtonPlayPause.TabStop = false;
            this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonPlayPause, resources.GetString("preview_ButtonPlayPause.ToolTip"));
            this.preview_ButtonPlayPause.TwoState = true;
            this.preview_ButtonPlayPause.UncheckedHoverImage = (Image)(resources.GetObject("preview_ButtonPlayPause.UncheckedHoverImage"));
            this.preview_ButtonPlayPause.UncheckedInactiveImage = (Image)(resources.GetObject("preview_ButtonPlayPause.UncheckedInactiveImage"));
            this.preview_ButtonPlayPause.UncheckedNormalImage = (Image)(resources.GetObject("preview_ButtonPlayPause.UncheckedNormalImage"));
            this.preview_ButtonPlayPause.UncheckedPressImage = (Image)(resources.GetObject("preview_ButtonPlayPause.UncheckedPressImage"));
            this.preview_ButtonPlayPause.MouseUp += new MouseEventHandler(this.preview_ButtonPlayPause_MouseUp);
            // 
            // comboBoxFadeOutSongName
            // 
            this.comboBoxFadeOutSongName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxFadeOutSongName.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFadeOutSongName, "comboBoxFadeOutSongName");
            this.comboBoxFadeOutSongName.Name = "comboBoxFadeOutSongName";
            this.comboBoxFadeOutSongName.SelectedIndexChanged += new EventHandler(this.comboBoxFadeOutSongName_SelectedIndexChanged);
            // 
            // preview_ButtonForward
            // 
            this.preview_ButtonForward.AllowClick = true;
            this.preview_ButtonForward.AutoCheck = true;
            this.preview_ButtonForward.BackColor = Color.Transparent;
            this.preview_ButtonForward.Checked = false;
            this.preview_ButtonForward.CheckedHoverImage = null;
            this.preview_ButtonForward.CheckedInactiveImage = null;
            this.preview_ButtonForward.CheckedNormalImage = null;
            this.preview_ButtonForward.CheckedPressImage = null;
            resources.ApplyResources(this.preview_ButtonForward, "preview_ButtonForward");
            this.preview_ButtonForward.MinimumSize = new Size(10, 10);
            this.preview_ButtonForward.Name = "preview_ButtonForward";
            this.preview_ButtonForward.RegionStyle = IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.preview_ButtonForward.TabStop = false;
            this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonForward, resources.GetString("preview_ButtonForward.ToolTip"));
            this.preview_ButtonForward.TwoState = false;
            this.preview_ButtonForward.UncheckedHoverImage = (Image)(resources.GetObject("preview_ButtonForward.UncheckedHoverImage"));
            this.preview_ButtonForward.UncheckedInactiveImage = (Image)(resources.GetObject("preview_ButtonForward.UncheckedInactiveImage"));
            this.preview_ButtonForward.UncheckedNormalImage = (Image)(resources.GetObject("preview_ButtonForward.UncheckedNormalImage"));
            this.preview_ButtonForward.UncheckedPressImage = (Image)(resources.GetObject("preview_ButtonForward.UncheckedPressImage"));
            this.preview_ButtonForward.Click += new EventHandler(this.preview_ButtonForward_Click);
            // 
            // preview_ButtonBackward
            // 
            this.preview_ButtonBackward.AllowClick = true;
            this.preview_ButtonBackward.AutoCheck = true;
            this.preview_ButtonBackward.BackColor = Color.Transparent;
            this.preview_ButtonBackward.Checked = false;
            this.preview_ButtonBackward.CheckedHoverImage = null;
            this.preview_ButtonBackward.CheckedInactiveImage = null;
            this.preview_ButtonBackward.CheckedNormalImage = null;
            this.preview_ButtonBackward.CheckedPressImage = null;
            resources.ApplyResources(this.preview_ButtonBackward, "preview_ButtonBackward");
            this.preview_ButtonBackward.MinimumSize = new Size(10, 10);
            this.preview_ButtonBackward.Name = "preview_ButtonBackward";
            this.preview_ButtonBackward.RegionStyle = IxdavoImageButton.ButtonRegionStyles.Ellipse;
            this.preview_ButtonBackward.TabStop = false;
            this.toolTipPlaylistProperty.SetToolTip(this.preview_ButtonBackward, resources.GetString("preview_ButtonBackward.ToolTip"));
            this.preview_ButtonBackward.TwoState = false;
            this.preview_ButtonBackward.UncheckedHoverImage = (Image)(resources.GetObject("preview_ButtonBackward.UncheckedHoverImage"));
            this.preview_ButtonBackward.UncheckedInactiveImage = (Image)(resources.GetObject("preview_ButtonBackward.UncheckedInactiveImage"));
            this.preview_ButtonBackward.UncheckedNormalImage = (Image)(resources.GetObject("preview_ButtonBackward.UncheckedNormalImage"));
            this.preview_ButtonBackward.UncheckedPressImage = (Image)(resources.GetObject("preview_ButtonBackward.UncheckedPressImage"));
            this.preview_ButtonBackward.Click += new EventHandler(this.preview_ButtonBackward_Click);
            // 
            // comboBoxQuality
            // 
            this.comboBoxQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxQuality.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxQuality, "comboBoxQuality");
            this.comboBoxQuality.Name = "comboBoxQuality";
            // 
            // labelQuality
            // 
            resources.ApplyResources(this.labelQuality, "labelQuality");
            this.labelQuality.Name = "labelQuality";
            // 
            // trackBarCrossFadeTime
            // 
            resources.ApplyResources(this.trackBarCrossFadeTime, "trackBarCrossFadeTime");
            this.trackBarCrossFadeTime.LargeChange = 2;
            this.trackBarCrossFadeTime.Maximum = 20;
            this.trackBarCrossFadeTime.Name = "trackBarCrossFadeTime";
            this.trackBarCrossFadeTime.TickFrequency = 5;
            this.trackBarCrossFadeTime.Value = 10;
            this.trackBarCrossFadeTime.ValueChanged += new EventHandler(this.trackBarCrossFadeTime_ValueChanged);
            // 
            // labelOverlap
            // 
            resources.ApplyResources(this.labelOverlap, "labelOverlap");
            this.labelOverlap.Name = "labelOverlap";
            // 
            // labelTimeMax
            // 
            resources.ApplyResources(this.labelTimeMax, "labelTimeMax");
            this.labelTimeMax.Name = "labelTimeMax";
            // 
            // labelTime0
            // 
            resources.ApplyResources(this.labelTime0, "labelTime0");
            this.labelTime0.Name = "labelTime0";
            // 
            // checkBoxCrossfade
            // 
            resources.ApplyResources(this.checkBoxCrossfade, "checkBoxCrossfade");
            this.checkBoxCrossfade.ForeColor = SystemColors.ControlText;
            this.checkBoxCrossfade.Name = "checkBoxCrossfade";
            this.checkBoxCrossfade.UseVisualStyleBackColor = true;
            this.checkBoxCrossfade.CheckedChanged += new EventHandler(this.checkBoxCrossfade_CheckedChanged);
            // 
            // toolTipPlaylistProperty
            // 
            this.toolTipPlaylistProperty.AutoPopDelay = 10000;
            this.toolTipPlaylistProperty.InitialDelay = 0;
            this.toolTipPlaylistProperty.ReshowDelay = 100;
            // 
            // toolTipCrossfadeCaution
            // 
            this.toolTipCrossfadeCaution.AutoPopDelay = 10000;
            this.toolTipCrossfadeCaution.InitialDelay = 0;
            this.toolTipCrossfadeCaution.IsBalloon = true;
            this.toolTipCrossfadeCaution.ReshowDelay = 100;
            this.toolTipCrossfadeCaution.ToolTipIcon = ToolTipIcon.Info;
            // 
            // PlaylistPropertyForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxCrossfade);
            this.Controls.Add(this.groupBoxPlyalistInfo);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlaylistPropertyForm";
            this.ShowInTaskbar = false;
            this.groupBoxPlyalistInfo.ResumeLayout(false);
            this.groupBoxPlyalistInfo.PerformLayout();
            this.groupBoxCrossfade.ResumeLayout(false);
            this.groupBoxCrossfade.PerformLayout();
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBoxPreview.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.trackBarCrossFadeTime)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
