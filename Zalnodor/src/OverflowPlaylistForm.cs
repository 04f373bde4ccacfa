/*
 * Shows the display texts of a non-empty list of playlists in a list box and returns the text of
 * the entry the user picks. The constructor rejects a null list with ArgumentNullException and an
 * empty one with ArgumentOutOfRangeException, which lets the load handler select the first entry
 * without a check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zalnodor.Music.Types;

namespace Zalnodor
{
    /// <summary>
    /// 容量制限超過リストから選曲する画面クラス。
    /// </summary>
    public partial class OverflowPlaylistForm : Form
    {
        /// <summary>
        /// リストの要素
        /// </summary>
        public struct PlaylistInfo
        {
            /// <summary>
            /// プレイリストID
            /// </summary>
            public string playlistId;

            /// <summary>
            /// 表示文字列
            /// </summary>
            public string text;
        }

        public OverflowPlaylistForm(List<PlaylistInfo> overflowPlaylists)
        {
            if (overflowPlaylists == null)
            {
                throw new ArgumentNullException();
            }
            if (overflowPlaylists.Count.Equals(0))
            {
                throw new ArgumentOutOfRangeException();
            }

            InitializeComponent();

            _playlists = overflowPlaylists;

            InitializeControl();
        }

        private void InitializeControl()
        {
            foreach (PlaylistInfo playlist in _playlists)
            {
                // List box positions match list positions, which the OK handler relies on.
                listBoxPlaylistName.Items.Add(playlist.text);
            }
        }

        private void OverflowPlaylistForm_Load(object sender, EventArgs e)
        {
            listBoxPlaylistName.SelectedIndex = 0;
        }

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// The index is checked against the list before use; with no valid selection,
			// SelectedPlaylistName keeps its previous value, which is null if it was never set.
			int selectedIndex = listBoxPlaylistName.SelectedIndex;
			if ((selectedIndex >= 0)
					&& (_playlists.Count > selectedIndex))
			{
				PlaylistInfo playlist = _playlists[selectedIndex];
				_selectedPlaylistName = playlist.text;
			}
		}

		/// <summary>
		/// 選択中のプレイリスト名
		/// </summary>
		public string SelectedPlaylistName
		{
			// Returns the display text, not the playlist ID.
			get { return _selectedPlaylistName; }
		}

		private List<PlaylistInfo> _playlists;
		private string _selectedPlaylistName;
    }
}
