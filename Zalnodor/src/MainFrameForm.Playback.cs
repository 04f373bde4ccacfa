/*
 * Drives the main form's player panel. It picks a playable row in the file list grid and loads
 * that song's names, artwork and highlight (zap) timing into PlayerPanelInfo and the time bar. It
 * then steers the music player through play, pause, highlight play, previous and next.
 * PlaybackProcedure is the central switch on the player state: the play, backward, forward and
 * background next-song paths fill the panel through UpdatePlayerPanelInfo and hand the file over
 * with SetMusicFileInfoForPlayback before it runs. PlayerPanelInfo is the shared state, and its
 * row index, list song id and playlist name are what the next/previous searches and the row status
 * icons match against. Highlight values are read from the song attribute table through filtered
 * DataViews under the database lock, and the sort helpers copy the grid's sorted column to and
 * from user settings.
 */
using System;
using System.ComponentModel; 
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;

using Zalnodor.Controls;
using Zalnodor.Music;
using Zalnodor.Music.Types ;
using Zalnodor.Music.Player;
using Zalnodor.Music.File; 
using Zalnodor.Music.Database;

using ArtistAlbumDisplayTextType = Zalnodor.Controls.ArtistAlbumDisplayTextType ;

namespace Zalnodor
{
	public partial class MainFrameForm : Form,IMessageFilter
	{
		/// <summary>
		/// Result of looking for a playable song from a row.
		/// </summary>
		private enum PlaybackSongReady
		{
			/// <summary>
			/// Yes has the same value as Ok, so a switch can list only one of the two.
			/// </summary>
			Ok,
			Yes = Ok,
			NoSong,
			FileNotFount,
		}

		/// <summary>
		/// Which way UpdatePlayerPanelInfo moves when the row's file is missing.
		/// </summary>
		private enum PlaybackSearchDirection
		{
			/// <summary>
			/// None makes UpdatePlayerPanelInfo test only the given row, while Forward and Backward
			/// keep stepping to later or earlier rows until one is playable.
			/// </summary>
			None,
			Forward,
			Backward,
		}

		/// <summary>
		/// Which highlight data GetZapTime reads: the analysed values (1001/0) or the user's (1001/1).
		/// </summary>
		private enum MusicSommelierDataType
		{
			/// <summary>
			/// None is what GetZapTime returns when no matching row with a non-zero value exists;
			/// the other two select which attribute sub id it filters on.
			/// </summary>
			None,
			MusicSommelier,
			UserData,
		}

		/// <summary>
		/// Used both for the worker started with BeginInvoke in NextPlayBack and for the callback
		/// that worker dispatches.
		/// </summary>
		private delegate void DelegateNextPlaybackSong();

		#region PlayerPanelInfo

		/// <summary>
		/// Search a playable song from the specified row and set the player panel information
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <param name="playbackDirection"></param>
		/// <returns></returns>
		private PlaybackSongReady UpdatePlayerPanelInfo(int rowIndex, PlaybackSearchDirection playbackDirection)
		{
			bool isSongFound = false;
			PlaybackSongReady ret = PlaybackSongReady.NoSong;

			// Only the upper bound is checked here; a row index at or past the row count returns
			// NoSong before any cell is read.
			if (fileListDataGridView.Rows.Count <= rowIndex)
			{
				return PlaybackSongReady.NoSong;
			}

			// Example with Forward from row 4, where the files of rows 4 and 5 are missing and row
			// 6 exists: rows 4 and 5 get the not-found icon and the loop ends at row 6 with Ok. If
			// the index runs past either end, the loop stops and the result is FileNotFount from
			// the last row tried.
			do
			{
				DataGridViewRow row = fileListDataGridView.Rows[rowIndex];
				IManagedFilePath importFolder = new ManagedFilePath((string)row.Cells["IMPORT_FOLDER"].Value);
				// The stored import folder is a managed path that is resolved to a real folder
				// first, and then the row's file name is appended to it.
				string filePath = _managedPathContext.GetRealPath(importFolder);
				filePath = System.IO.Path.Combine(filePath, (string)row.Cells["FILE_NAME"].Value);

				if (System.IO.File.Exists(filePath))
				{
					string songId = (string)row.Cells["SONG_ID"].Value;
					uint targetId = fileListDataGridView.NowTargetID;
					string masterSongId = (string)row.Cells["MASTER_SONG_ID"].Value;
					int duration = (int)row.Cells["DURATION"].Value;
					int listSongId = (int)row.Cells["LISTSONG_ID"].Value;
					int valX;
					int valY;
					int zapTime;
					int zapPlayTime;

					// The song is looked up with the grid's current target id, not a value from
					// the row. If no song is found, the row is marked and treated like a missing
					// file, so a directional search moves on.
					ISongInfo songInfo = _dbMaster.FindSongByID(targetId, songId);
					if (songInfo != null)
					{
						// Album, artist and track text are only replaced when the song changes,
						// but the art caption is always copied from the track text.
						if (PlayerPanelInfo.SongID != songId)
						{
							playerPanel_ArtistName.SetAlbumArtistName(songInfo.ALBUM_NAME, songInfo.ARTIST_NAME, ArtistAlbumDisplayTextType.Normal);
							playerPanel_TrackName.DisplayText = songInfo.SONG_NAME;
						}
						playerPanel_AlbumArt.Caption = playerPanel_TrackName.DisplayText;
						if (songInfo.PICT_ID != null)
						{
							playerPanel_AlbumArt.AlbumArt = songInfo.PICT_ID.CreateBitmap();
						}
						else
						{
							playerPanel_AlbumArt.AlbumArt = null;
						}

						PlayerPanelInfo.SongID = songId;
						PlayerPanelInfo.TargetID = targetId;
						PlayerPanelInfo.MasterSongID = masterSongId;
						PlayerPanelInfo.Duration = duration;
						PlayerPanelInfo.FilePath = filePath;
						PlayerPanelInfo.ListSongId = listSongId;
						PlayerPanelInfo.RowIndex = rowIndex;

						// The analysed values come first and set both ZapTime and OriginalZapTime.
						// The user value read next replaces only ZapTime. Example: analysed 45 and
						// user 60 give ZapTime 60, OriginalZapTime 45 and IsUserZapSetting true.
						// With no analysed row but a user row, ZapTime takes the user value while
						// IsZapReady stays false.
						MusicSommelierDataType dataType = GetZapTime(songId, out valX, out valY, out zapTime, MusicSommelierDataType.MusicSommelier);
						if (dataType == MusicSommelierDataType.MusicSommelier)
						{
							PlayerPanelInfo.ValueX = valX;
							PlayerPanelInfo.ValueY = valY;
							PlayerPanelInfo.ZapTime = zapTime;
							PlayerPanelInfo.OriginalZapTime = zapTime;
							PlayerPanelInfo.IsZapReady = true;
						}
						else
						{
							PlayerPanelInfo.ValueX = 0;
							PlayerPanelInfo.ValueY = 0;
							PlayerPanelInfo.ZapTime = 0;
							PlayerPanelInfo.OriginalZapTime = 0;
							PlayerPanelInfo.IsZapReady = false;
						}

						dataType = GetZapTime(songId, out valX, out valY, out zapTime, MusicSommelierDataType.UserData);
						if (dataType == MusicSommelierDataType.UserData)
						{
							PlayerPanelInfo.ZapTime = zapTime;
							PlayerPanelInfo.IsUserZapSetting = true;
						}
						else
						{
							PlayerPanelInfo.IsUserZapSetting = false;
						}

						// With no stored highlight playback length, the length falls back to 30.
						if (GetZapPlaybackTime(songId, out zapPlayTime) == true)
						{
							PlayerPanelInfo.ZapPlayTime = zapPlayTime;
						}
						else
						{
							PlayerPanelInfo.ZapPlayTime = 30;
						}

						playerPanel_TimeBar.TimeEnd = duration;
						playerPanel_TimeBar.TimeClimax = PlayerPanelInfo.ZapTime;
						playerPanel_TimeBar.TimeClimaxPalyback = PlayerPanelInfo.ZapPlayTime;
						// In highlight mode the time bar starts at the highlight point instead of
						// at zero.
						if (playerPanel_ButtonZapPlaybackChange.Checked == true)
						{
							playerPanel_TimeBar.TimeNow = PlayerPanelInfo.ZapTime;
						}
						else
						{
							playerPanel_TimeBar.TimeNow = 0;
						}

						// The playlist name recorded here is what the next/previous searches and
						// the status icon code later compare with the list now shown. A mode not
						// listed leaves PlaylistName unchanged.
						switch (fileListDataGridView.DisplayMode)
						{
							case DISPLAY_MODE.NormalPlay:
								PlayerPanelInfo.PlaylistName = null;
								playerPanel_TimeBar.AllowClimaxChange = true;
								break;
							case DISPLAY_MODE.PlayList:
								PlayerPanelInfo.PlaylistName = _dbMaster.PlaylistName;
								playerPanel_TimeBar.AllowClimaxChange = true;
								break;
							case DISPLAY_MODE.DeviceTitleMode:
								PlayerPanelInfo.PlaylistName = null;
								playerPanel_TimeBar.AllowClimaxChange = true;
								break;
							case DISPLAY_MODE.DeviceTitlePlayList:
								PlayerPanelInfo.PlaylistName = _dbMaster.TargetPlaylistName;
								playerPanel_TimeBar.AllowClimaxChange = true;
								break;
						}

						isSongFound = true;
						SetFileNotFoundIcon(rowIndex, false);
						ret = PlaybackSongReady.Ok;
					}
					else
					{
						SetFileNotFoundIcon(rowIndex, true);
						ret = PlaybackSongReady.FileNotFount;
					}
				}
				else
				{
					SetFileNotFoundIcon(rowIndex, true);
					ret = PlaybackSongReady.FileNotFount;
				}

				// With direction None, a failed row ends the search after one attempt.
				if (isSongFound == false)
				{
					if (playbackDirection == PlaybackSearchDirection.Forward)
					{
						rowIndex++;
					}
					else if (playbackDirection == PlaybackSearchDirection.Backward)
					{
						rowIndex--;
					}
					else
					{
						break;
					}
				}
			} while ((isSongFound == false) && (fileListDataGridView.Rows.Count > rowIndex) && (rowIndex >= 0));

			// The chart map is refreshed only when a song was loaded; every other result disables
			// it.
			if (ret == PlaybackSongReady.Ok)
			{
				UpdateChartMap();
			}
			else
			{
				EnableChartMap(false);
			}
			return ret;
		}

		/// <summary>
		/// Resets the player and empties the panel. TimeClimax is set to -1 rather than 0, and
		/// PlayerPanelInfo fields not assigned here keep their values.
		/// </summary>
		private void ClearPlayerPanelInfo()
		{
			_musicPlayer.Reset();
			playerPanel_ArtistName.SetAlbumArtistName(string.Empty, string.Empty, ArtistAlbumDisplayTextType.Normal);
			playerPanel_TrackName.DisplayText = "";
			playerPanel_AlbumArt.AlbumArt = null;
			playerPanel_TimeBar.TimeClimax = -1;
			playerPanel_TimeBar.TimeNow = 0;
			playerPanel_TimeBar.TimeEnd = 0;
			playerPanel_TimeBar.AllowClimaxChange = false;

			PlayerPanelInfo.SongID = null;
			PlayerPanelInfo.MasterSongID = null;
			PlayerPanelInfo.PlaylistName = null;
			PlayerPanelInfo.TargetID = 0;
			PlayerPanelInfo.IsZapReady = false;

			// These refreshes run after the fields are cleared, so the icon, chart map and
			// show-song button reflect the emptied panel.
			SetPlayBackStatusIcon();
			EnableChartMap(false);
			UpdateShowPlaySongButtonEnabled();
		}

		/// <summary>
		/// Re-reads the loaded song's names, artwork and highlight data from the database without
		/// changing the loaded row or file.
		/// </summary>
		private void UpdatePlayerPanelInfoByPropertySetting()
		{
			if (PlayerPanelInfo.IsReady)
			{
				string songId = PlayerPanelInfo.SongID;
				ISongInfo songInfo = _dbMaster.FindSongByID(PlayerPanelInfo.TargetID, songId);
				if (songInfo != null)
				{
					// The names are rewritten only if any of the three texts differ from what is
					// displayed.
					if ((songInfo.ALBUM_NAME != playerPanel_ArtistName.AlbumName)
						|| (songInfo.ARTIST_NAME != playerPanel_ArtistName.ArtistName)
						|| (songInfo.SONG_NAME != playerPanel_TrackName.DisplayText))
					{
						playerPanel_ArtistName.SetAlbumArtistName(songInfo.ALBUM_NAME, songInfo.ARTIST_NAME, ArtistAlbumDisplayTextType.Normal);
						playerPanel_TrackName.DisplayText = songInfo.SONG_NAME;
					}
					if (songInfo.PICT_ID != null)
					{
						playerPanel_AlbumArt.AlbumArt = songInfo.PICT_ID.CreateBitmap();
					}
					else
					{
						playerPanel_AlbumArt.AlbumArt = null;
					}
				}

				int valX;
				int valY;
				int zapTime;
				int zapPlayTime;
				// When analysed data exists, OriginalZapTime follows it, but ZapTime is replaced
				// only if the user has not set their own highlight point.
				MusicSommelierDataType dataType = GetZapTime(songId, out valX, out valY, out zapTime, MusicSommelierDataType.MusicSommelier);
				if (dataType == MusicSommelierDataType.MusicSommelier)
				{
					PlayerPanelInfo.ValueX = valX;
					PlayerPanelInfo.ValueY = valY;
					PlayerPanelInfo.OriginalZapTime = zapTime;
					if (PlayerPanelInfo.IsUserZapSetting == false)
					{
						PlayerPanelInfo.ZapTime = zapTime;
					}
					PlayerPanelInfo.IsZapReady = true;
				}
				else
				{
					PlayerPanelInfo.ValueX = 0;
					PlayerPanelInfo.ValueY = 0;
					// With no analysed data, the user setting is checked. If none exists, the user
					// flag and ZapTime are cleared to zero; otherwise the existing ZapTime is
					// kept.
					dataType = GetZapTime(songId, out valX, out valY, out zapTime, MusicSommelierDataType.UserData);
					if (dataType == MusicSommelierDataType.None)
					{
						PlayerPanelInfo.IsUserZapSetting = false;
						PlayerPanelInfo.ZapTime = 0;
					}
					PlayerPanelInfo.OriginalZapTime = 0;
					PlayerPanelInfo.IsZapReady = false;
				}

				if (GetZapPlaybackTime(songId, out zapPlayTime) == true)
				{
					PlayerPanelInfo.ZapPlayTime = zapPlayTime;
				}
				else
				{
					PlayerPanelInfo.ZapPlayTime = 30;
				}

				// zapTime holds the value from whichever GetZapTime call ran last, which is zero
				// when the user read found nothing.
				if (PlayerPanelInfo.IsUserZapSetting == false)
				{
					playerPanel_TimeBar.TimeClimax = zapTime;
				}
				UpdateChartMap();
			}
		}

		/// <summary>
		/// With a song loaded, all four buttons are enabled. Otherwise play/pause and highlight
		/// mode are enabled only when the grid has rows, and backward/forward are disabled.
		/// </summary>
		private void UpdatePlaybackButtonEnabled()
		{
			if (PlayerPanelInfo.IsReady)
			{
				playerPanel_ButtonBackward.Enabled = true;
				playerPanel_ButtonForward.Enabled = true;
				playerPanel_ButtonPlayPause.Enabled = true;
				playerPanel_ButtonZapPlaybackChange.Enabled = true;
			}
			else
			{
				if (fileListDataGridView.Rows.Count > 0)
				{
					playerPanel_ButtonPlayPause.Enabled = true;
					playerPanel_ButtonZapPlaybackChange.Enabled = true;
					mainMenu_PlayMenu_Play.Enabled = true;
				}
				else
				{
					playerPanel_ButtonPlayPause.Enabled = false;
					playerPanel_ButtonZapPlaybackChange.Enabled = false;
					mainMenu_PlayMenu_Play.Enabled = true;
				}
				playerPanel_ButtonBackward.Enabled = false;
				playerPanel_ButtonForward.Enabled = false;
			}

			// The menu items mirror the buttons. This assignment overrides the Play menu values
			// set in the branches above.
			mainMenu_PlayMenu_Play.Enabled = playerPanel_ButtonPlayPause.Enabled;
			mainMenu_PlayMenu_Previous.Enabled = playerPanel_ButtonBackward.Enabled;
			mainMenu_PlayMenu_Next.Enabled = playerPanel_ButtonForward.Enabled;
			mainMenu_PlayMenu_IntroSkipPlay.Enabled = playerPanel_ButtonZapPlaybackChange.Enabled;
		}

		/// <summary>
		/// If no next song can be loaded, the panel is cleared. The buttons are refreshed either
		/// way.
		/// </summary>
		private void SetNextPlaybackSong(bool immediatelyPlayback)
		{
			if (SetNextPlaybackSongInfo(immediatelyPlayback) == true)
			{
				UpdatePlaybackButtonEnabled();
			}
			else
			{
				ClearPlayerPanelInfo();
				UpdatePlaybackButtonEnabled();
			}
			UpdateShowPlaySongButtonEnabled();
		}
		#endregion

		#region PlayerButtonHandling

		private void PlayerPanel_ButtonPlayPause_MouseUp_EventHandler(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PlaybackProcedure();
		}

		private void PlayerPanel_ButtonBackward_Click_EventHandler(object sender, System.EventArgs e)
		{
			// Clicks are blocked while the previous song is loaded so a repeat press cannot start
			// a second load, and they are re-allowed afterwards.
			playerPanel_ButtonBackward.AllowClick = false;
			if (SetPreviousPlaybackSongInfo() == true)
			{
				UpdatePlaybackButtonEnabled();
			}
			else
			{
				ClearPlayerPanelInfo();
				UpdatePlaybackButtonEnabled();
			}
			playerPanel_ButtonBackward.AllowClick = true;
			UpdateShowPlaySongButtonEnabled();
		}

		private void PlayerPanel_ButtonForward_Click_EventHandler(object sender, System.EventArgs e)
		{
			playerPanel_ButtonForward.AllowClick = false;
			SetNextPlaybackSong(true);
			playerPanel_ButtonForward.AllowClick = true;
		}

		/// <summary>
		/// Turning highlight mode on while nothing is loaded (player in Ready) starts playback.
		/// When something is loaded, the current playback switches to highlight play at ZapTime for
		/// ZapPlayTime. Turning it off returns to normal play only when a song is loaded.
		/// </summary>
		private void playerPanel_ButtonZapPlaybackChange_CheckedChange_EventHandler(object sender, System.EventArgs e)
		{
			playerPanel_ButtonZapPlaybackChange.AllowClick = false;

			if (playerPanel_ButtonZapPlaybackChange.Checked == true)
			{
				playerPanel_TimeBar.ClimaxPlaying = true;

				if (_musicPlayer.PlayState == PlayState.Ready)
				{
					PlaybackProcedure();
				}
				else
				{
					_musicPlayer.ChangeToZapPlay(PlayerPanelInfo.ZapTime, PlayerPanelInfo.ZapPlayTime);
				}
			}
			else
			{
				playerPanel_TimeBar.ClimaxPlaying = false;

				if (PlayerPanelInfo.IsReady == true)
				{
					_musicPlayer.ChangeToNormalPlay();
				}
			}
			playerPanel_ButtonZapPlaybackChange.AllowClick = true;
		}

		#region PlaybackProcedure

		/// <summary>
		/// Acts as the play/pause toggle for every player state. NotReady and unknown states do
		/// nothing.
		/// </summary>
		private void PlaybackProcedure()
		{
			PlayState playState = _musicPlayer.PlayState;

			switch (playState)
			{
				case PlayState.NotReady:
					break;
				case PlayState.Ready:

					// In Ready, a song is loaded first. NoSong or FileNotFount unchecks the play
					// button and returns without starting the player.
					PlaybackSongReady playbackSongReady = SetPlaybackSongInfo();

					switch (playbackSongReady)
					{
						case PlaybackSongReady.Ok:
							UpdatePlaybackButtonEnabled();
							UpdateShowPlaySongButtonEnabled();
							break;
						case PlaybackSongReady.NoSong:
						case PlaybackSongReady.FileNotFount:
							playerPanel_ButtonPlayPause.Checked = false;
							return;
					}


					if (playerPanel_ButtonZapPlaybackChange.Checked == true)
					{
						_musicPlayer.ZapPlay(PlayerPanelInfo.ZapTime, PlayerPanelInfo.ZapPlayTime);
					}
					else
					{
						_musicPlayer.Play();
					}
					break;

				// A stopped song is restarted in whichever mode the highlight button selects.
				case PlayState.Stopped:
					if (playerPanel_ButtonZapPlaybackChange.Checked == true)
					{
						_musicPlayer.ZapPlay(PlayerPanelInfo.ZapTime, PlayerPanelInfo.ZapPlayTime);
					}
					else
					{
						_musicPlayer.Play();
					}
					break;
				case PlayState.Playing:
				case PlayState.ZapPlaying:
					_musicPlayer.Pause();
					break;
				case PlayState.Paused:
					_musicPlayer.Play();
					break;
				// Calling ZapPlay with no arguments resumes a paused highlight play instead of
				// restarting it at ZapTime.
				case PlayState.ZapPaused:
					_musicPlayer.ZapPlay();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Determine the status of playlist operation, set the next operation target information
		/// </summary>
		private PlaybackSongReady SetPlaybackSongInfo()
		{
			// A loaded panel is reported as Ok without being touched. Otherwise only the row the
			// grid names is tried, with no search direction.
			PlaybackSongReady ret = PlaybackSongReady.NoSong;

			if (!PlayerPanelInfo.IsReady)
			{
				int playbackIndex = fileListDataGridView.GetPlayBackSongRowIndex();

				if (playbackIndex != -1)
				{
					PlaybackSongReady songReady = UpdatePlayerPanelInfo(playbackIndex, PlaybackSearchDirection.None);
					if (songReady == PlaybackSongReady.Ok)
					{
						// Ok also requires the player to accept the file. If it refuses, the
						// result stays NoSong.
						if (SetMusicFileInfoForPlayback() == true)
						{
							ret = PlaybackSongReady.Ok;
						}
					}
					else if ((songReady == PlaybackSongReady.FileNotFount))
					{
						ret = PlaybackSongReady.FileNotFount;

					}
				}
			}
			else
			{
				ret = PlaybackSongReady.Ok;
			}
			return ret;
		}

		/// <summary>
		/// Check whether the information of next playlist performance is completed when performing playback,
		/// if there was no object, reproduction ends
		/// </summary>
		/// <param name="immediatelyPlayback">Regardless of the status of playlist operation, flag that person want to determine the following target and playback immediately</param>
		/// <returns></returns>
		private bool SetNextPlaybackSongInfo(bool immediatelyPlayback)
		{
			bool ret = false;

			if (PlayerPanelInfo.IsReady)
			{
				if (fileListDataGridView.Rows.Count > 0)
				{
					int nextSongRowIndex = -1;

					// A non-zero TargetID compares against the target playlist name and zero
					// against the local one. If the shown list is not the one the song came from,
					// nextSongRowIndex stays -1 and playback is reset.
					if (PlayerPanelInfo.TargetID > 0)
					{
						if (IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.TargetPlaylistName))
						{
							nextSongRowIndex = fileListDataGridView.GetNextPlaybackSongRowIndex(
								PlayerPanelInfo.TargetID
								, PlayerPanelInfo.SongID
								, PlayerPanelInfo.ListSongId
								, PlayerPanelInfo.RowIndex);
						}
					}
					else
					{
						if (IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.PlaylistName))
						{
							nextSongRowIndex = fileListDataGridView.GetNextPlaybackSongRowIndex(
								PlayerPanelInfo.TargetID
								, PlayerPanelInfo.SongID
								, PlayerPanelInfo.ListSongId
								, PlayerPanelInfo.RowIndex);
						}
					}

					if (nextSongRowIndex != -1)
					{

						PlayState playState = _musicPlayer.PlayState;

						// The current playback is reset before the next row is loaded into the
						// panel.
						ResetPlayback();

						// Forward lets the search skip rows whose files are missing.
						PlaybackSongReady songReady = UpdatePlayerPanelInfo(nextSongRowIndex, PlaybackSearchDirection.Forward);
						if (songReady == PlaybackSongReady.Ok)
						{
							if (SetMusicFileInfoForPlayback() == true)
							{
								if (immediatelyPlayback == true)
								{
									PlaybackProcedure();
								}
								else
								{
									// Without immediate playback, the next song is loaded but left
									// unplayed, with its row showing the Continue icon.
									playerPanel_ButtonPlayPause.Checked = false;
									SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.Continue);
								}
								ret = true;
							}
						}
					}
					else
					{
						ResetPlayback();
					}
				}
			}
			// Every path that fails to load a song ends with the player reset.
			if (ret == false)
			{
				ResetPlayback();
			}
			return ret;
		}

		private bool SetPreviousPlaybackSongInfo()
		{
			bool ret = false;
			if (PlayerPanelInfo.IsReady)
			{
				PlayState playState = _musicPlayer.PlayState;

				// Within 3 of the start, or of ZapTime in highlight mode, Backward moves to the
				// previous song; later positions only rewind. Example: ZapTime 50 in highlight
				// mode gives a border of 53, so TimeNow 52 selects the previous song and TimeNow
				// 60 rewinds to 50.
				int seekBorderTime = 3;
				if (playerPanel_ButtonZapPlaybackChange.Checked == true)
				{
					seekBorderTime = PlayerPanelInfo.ZapTime + 3;
				}

				if (playerPanel_TimeBar.TimeNow <= seekBorderTime)
				{
					if (fileListDataGridView.Rows.Count > 0)
					{
						int prevSongRowIndex = -1;

						if (PlayerPanelInfo.TargetID > 0)
						{
							if (IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.TargetPlaylistName))
							{
								prevSongRowIndex = fileListDataGridView.GetPreviousPlaybackSongRowIndex(
									PlayerPanelInfo.TargetID
									, PlayerPanelInfo.SongID
									, PlayerPanelInfo.ListSongId
									, PlayerPanelInfo.RowIndex);
							}
						}
						else
						{
							if (IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.PlaylistName))
							{
								prevSongRowIndex = fileListDataGridView.GetPreviousPlaybackSongRowIndex(
									PlayerPanelInfo.TargetID
									, PlayerPanelInfo.SongID
									, PlayerPanelInfo.ListSongId
									, PlayerPanelInfo.RowIndex);
							}
						}

						if (prevSongRowIndex != -1)
						{
							ResetPlayback();

							// Backward makes the search skip earlier rows with missing files.
							PlaybackSongReady songReady = UpdatePlayerPanelInfo(prevSongRowIndex, PlaybackSearchDirection.Backward);
							if (songReady == PlaybackSongReady.Ok)
							{
								if (SetMusicFileInfoForPlayback() == true)
								{
									// A previous song is always started, unlike the next-song
									// path, which can leave it unplayed.
									PlaybackProcedure();
									ret = true;
								}
							}
						}
						else
						{
							ResetPlayback();
						}
					}
				}
				else
				{
					ResetPlaybackPosition();

					// A playing song is only rewound and keeps playing; a paused or stopped one starts.
					if ((playState != PlayState.Playing) && (playState != PlayState.ZapPlaying))
					{
						PlaybackProcedure();
					}
					ret = true;
				}
			}
			return ret;
		}
		#endregion


		#region PlaylistAskGetMethod

		/// <summary>
		/// Null and empty strings count as the same absent name. Otherwise the comparison is
		/// ordinal and case-sensitive: "" against null is true, and "A" against "a" is false.
		/// </summary>
		private bool IsSamePlaylistName(string playlistName1, string playlistName2)
		{
			string pLn1 = null;
			string pLn2 = null;

			if ((playlistName1 == "") || (playlistName1 == null))
			{
				pLn1 = null;
			}
			else
			{
				pLn1 = playlistName1;
			}

			if ((playlistName2 == "") || (playlistName2 == null))
			{
				pLn2 = null;
			}
			else
			{
				pLn2 = playlistName2;
			}

			if (pLn1 == pLn2)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region ResetPlaybackPosition
		/// <summary>
		/// In highlight mode, the fade volume is reset and the position returns to ZapTime;
		/// otherwise it returns to zero. The time bar is kept in step with the player.
		/// </summary>
		private void ResetPlaybackPosition()
		{
			if (playerPanel_ButtonZapPlaybackChange.Checked == true)
			{
				_musicPlayer.ResetFadeInOutVolume();

				_musicPlayer.SeekPosition = PlayerPanelInfo.ZapTime;
				playerPanel_TimeBar.TimeNow = PlayerPanelInfo.ZapTime;
			}
			else
			{
				_musicPlayer.SeekPosition = 0;
				playerPanel_TimeBar.TimeNow = 0;
			}

		}
		#endregion

		#region EndingPlaybackCallback

		private event DelegateNextPlaybackSong OnPlaybackCallback
		{
			// Synchronized makes add and remove take the instance lock, so handlers can be
			// attached or detached from other threads.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_playbackCallback += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_playbackCallback -= value;
			}
		}

		/// <summary>
		/// The callback is set to AyncPlaybackCallback the first time. AsyncSetNextPlaybackSong is
		/// then started through delegate BeginInvoke, so the caller does not wait.
		/// </summary>
		private void NextPlayBack()
		{
			if (_playbackCallback == null)
			{
				_playbackCallback = new DelegateNextPlaybackSong(AyncPlaybackCallback);
			}
			DelegateNextPlaybackSong dnp = new DelegateNextPlaybackSong(AsyncSetNextPlaybackSong);
			dnp.BeginInvoke(null, null);
		}

		private void AsyncSetNextPlaybackSong()
		{
			// When the callback's target is a control that needs a thread switch, the call is
			// posted to its thread with BeginInvoke; otherwise it runs directly on the worker.
			System.ComponentModel.ISynchronizeInvoke sync = _playbackCallback.Target as System.ComponentModel.ISynchronizeInvoke;
			if ((sync != null) && (sync.InvokeRequired == true))
			{
				sync.BeginInvoke(_playbackCallback, null);
			}
			else
			{
				_playbackCallback();
			}
		}

		private void AyncPlaybackCallback()
		{
			// Advancing happens only if a song is still loaded, so a panel cleared before the
			// callback arrives does not start playback.
			if (PlayerPanelInfo.IsReady)
			{
				SetNextPlaybackSong(true);
			}
		}
		#endregion
		#endregion
 
		#region UpdateIcon
		/// <summary>
		/// Maps the player state to a row icon: paused shows Continue, playing shows
		/// PauseOrStop, and anything else shows None.
		/// </summary>
		private void SetPlayBackStatusIcon()
		{
			switch (_musicPlayer.PlayState)
			{
				case PlayState.Paused:
				case PlayState.ZapPaused:
					SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.Continue);
					break;
				case PlayState.Playing:
				case PlayState.ZapPlaying:
					SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.PauseOrStop);
					break;
				default:
					SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus.None);
					break;
			}
		}
		private void SetPlayBackStatusIcon(IxdavoDataGridView.PlayStatus newStatus)
		{
			// The row icon is shown only if the loaded song belongs to the shown view. In the
			// local modes, a song with a non-zero TargetID or a different playlist is out of
			// range. In the device modes, a different device or playlist is out of range.
			bool isOutOfRange = false;
			if (PlayerPanelInfo.IsReady == true)
			{
				switch (fileListDataGridView.DisplayMode)
				{
					case DISPLAY_MODE.NormalPlay:
					case DISPLAY_MODE.PlayList:
						if (PlayerPanelInfo.TargetID == 0)
						{
							if (false == IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.PlaylistName))
							{
								isOutOfRange = true;
							}
						}
						else
						{
							isOutOfRange = true;
						}

						break;
					case DISPLAY_MODE.DeviceTitleMode:
					case DISPLAY_MODE.DeviceTitlePlayList:
						if (PlayerPanelInfo.TargetID == _dbMaster.TargetDevice)
						{
							if (false == IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.TargetPlaylistName))
							{
								isOutOfRange = true;
							}
						}
						else
						{
							isOutOfRange = true;
						}

						break;
				}

				// All status icons are cleared first so that at most the row set below carries
				// one.
				fileListDataGridView.ClearPlayBackStatus();
				if (isOutOfRange == false)
				{
					int playIndex = fileListDataGridView.GetRowIndexBySongId(PlayerPanelInfo.TargetID, PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId,false);
					if (playIndex != -1)
					{
						// The found row refreshes ListSongId and RowIndex, so later next/previous
						// searches start from where the song sits now, for example after a sort.
						PlayerPanelInfo.ListSongId = (int)fileListDataGridView.Rows[playIndex].Cells["LISTSONG_ID"].Value;
						PlayerPanelInfo.RowIndex = playIndex;

						fileListDataGridView.SetPlayBackStatus(PlayerPanelInfo.TargetID, PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId, PlayerPanelInfo.RowIndex, newStatus);
					}
				}
			}
			else
			{
				fileListDataGridView.ClearPlayBackStatus();
			}
		}

		/// <summary>
		/// Regardless of sort order, check the need to update the playlist list content operation and display
		/// </summary>
		/// <returns></returns>
		private bool IsPlaybackSongInDisplayFileListView(ref int playbackRowIndex)
		{
			// The out value is set to -1 first, so every false result leaves -1. Unlike
			// SetPlayBackStatusIcon, only the playlist name is compared here, not the target id.
			bool ret = false;
			playbackRowIndex = -1;

			if (PlayerPanelInfo.IsReady)
			{
				switch (fileListDataGridView.DisplayMode)
				{
					case DISPLAY_MODE.NormalPlay:
					case DISPLAY_MODE.PlayList:
						if (false == IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.PlaylistName))
						{
							return false;
						}
						break;
					case DISPLAY_MODE.DeviceTitleMode:
					case DISPLAY_MODE.DeviceTitlePlayList:
						if (false == IsSamePlaylistName(PlayerPanelInfo.PlaylistName, _dbMaster.TargetPlaylistName))
						{
							return false;
						}
						break;
				}

				int rowIndex = fileListDataGridView.GetRowIndexBySongId(PlayerPanelInfo.TargetID, PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId, true);
				if (rowIndex != -1)
				{
					playbackRowIndex = (int)(rowIndex);
					ret = true;
				}
			}
			return ret;
		}

		private void UpdatePlaybackStatusIconInfoForPlaylistOrderChange(List<PlaylistRowOrderChaged> playlistOrderList, int playbackListId)
		{
			if (playlistOrderList == null) return;

			// i is incremented only for entries whose Selected is false, and it is used as the
			// grid row index for the matching entry.
			int i = 0;
			IxdavoDataGridView.PlayStatus ps;

			foreach (PlaylistRowOrderChaged playlistOrder in playlistOrderList)
			{
				if (playlistOrder.Selected == false)
				{
					// A match needs the same song id, a list song id equal to playbackListId and
					// the PlaybackSong flag. The loop stops at the first match.
					if (PlayerPanelInfo.SongID == playlistOrder.SongId)
					{
						if (playbackListId == playlistOrder.ListSongId)
						{
							if (playlistOrder.PlaybackSong == true)
							{
								PlayerPanelInfo.ListSongId = (int)fileListDataGridView.Rows[i].Cells["LISTSONG_ID"].Value;

								ps = IxdavoDataGridView.PlayStatus.None;
								// The player state maps to an icon the same way as in
								// SetPlayBackStatusIcon().
								switch (_musicPlayer.PlayState)
								{
									case PlayState.Playing:
									case PlayState.ZapPlaying:
										ps = IxdavoDataGridView.PlayStatus.PauseOrStop;
										break;
									case PlayState.Paused:
									case PlayState.ZapPaused:
										ps = IxdavoDataGridView.PlayStatus.Continue;
										break;
									default:
										ps = IxdavoDataGridView.PlayStatus.None;
										break;
								}

								fileListDataGridView.SetPlayBackStatus(PlayerPanelInfo.TargetID, PlayerPanelInfo.SongID, PlayerPanelInfo.ListSongId, i, ps);
								break;
							}
						}
					}
					i++;
				}
			}
		}
		#endregion


		#region FileListSortFunction


		#region Equivalent to FileListViewSort
 
		/// <summary>
		/// After a column sort, the playing row's icon is placed again and the new sort is saved to
		/// user settings.
		/// </summary>
		private void FileListDataGridView_OnColumnSorted_EventHandler(object sender, System.EventArgs e)
		{
			SetPlayBackStatusIcon();
			SetSortedColumnSetting();
		}
	 
		/// <summary>
		/// The saved sort is reapplied unless sorting has been locked.
		/// </summary>
		private void SetSortedColumnToFileList()
		{
			if (_lockfileListViewSort == false)
			{
				string columnName = _userSettingAccesser.SortedColumnName;
				int sortOrder = _userSettingAccesser.SortedOrder;
				fileListDataGridView.SetSortedColumn(columnName, sortOrder);
			}
		}
		/// <summary>
		/// The sort is saved only when the grid reports a sorted column, so an unsorted grid keeps
		/// the previous setting.
		/// </summary>
		private void SetSortedColumnSetting()
		{
			string columnName = null;
			int sortOrder = 0;
			bool isSorted = fileListDataGridView.GetSortedColumn(ref columnName, ref sortOrder);
			if (isSorted == true)
			{
				_userSettingAccesser.SortedColumnName = columnName;
				_userSettingAccesser.SortedOrder = sortOrder;
			}
		}

		private void ClearSortedColumnStting()
		{
			_userSettingAccesser.SortedColumnName = "";
			_userSettingAccesser.SortedOrder = 0;
		}
		private void LockFileListViewSort()
		{
			_lockfileListViewSort = true;
		}
		private void UnlockFileListViewSort()
		{
			_lockfileListViewSort = false;
		}
		/// <summary>
		/// Locks sorting only when the grid has no sorted column.
		/// </summary>
		private void LockFileListViewSortByConditions()
		{
			if (fileListDataGridView.SortedColumn == null)
			{
				LockFileListViewSort();
			}

			return;
		}
		#endregion
		#endregion

		#region ZapTime
		/// <summary>
		/// Reads the impression point and highlight time of songId from song attribute 1001 with
		/// the sub id of dataType. Returns dataType when a row with values exists, otherwise None.
		/// </summary>
		private MusicSommelierDataType GetZapTime(string songId, out int valX, out int valY, out int zapTime, MusicSommelierDataType dataType)
		{
			// The outputs are zeroed first, so a None result always leaves all three at zero.
			valX = 0;
			valY = 0;
			zapTime = 0;
			int subId = (dataType == MusicSommelierDataType.UserData) ? SongAttTableColumnName.MusicSommelier.ATT_SUB_ID_USER : SongAttTableColumnName.MusicSommelier.ATT_SUB_ID;
			using (System.Data.DataView view = new System.Data.DataView())
			{
				TableUtilitiy.SetDataTableFailSafe(view, _dbMaster.GetSongAttTable());
				// Single quotes in the song id are doubled to fit the DataView string literal, so
				// O'Neil is filtered as 'O''Neil'. Rows whose three values are all zero are
				// excluded, so they count as no data.
				view.RowFilter = string.Format("{0}='{1}' and {2}={3} and {4}={5} and NOT({6}=0 and {7}=0 and {8}=0)",
					"SONG_ID", (songId ?? "").Replace("'", "''"),
					"ATT_ID", SongAttTableColumnName.MusicSommelier.ATT_ID,
					"ATT_SUB_ID", subId,
					"INT_VALUE1", "INT_VALUE2", "INT_VALUE3");
				// The matching rows are counted and read while the database lock is held, and only
				// the first match is used.
				using (_dbMaster.Lock())
				{
					if (view.Count > 0)
					{
						valX = (int)view[0]["INT_VALUE1"];
						valY = (int)view[0]["INT_VALUE2"];
						zapTime = (int)view[0]["INT_VALUE3"];
						return dataType;
					}
				}
			}
			return MusicSommelierDataType.None;
		}

		/// <summary>
		/// Reads the per-song highlight playback length (song attribute 1001/2, fourth value).
		/// </summary>
		private bool GetZapPlaybackTime(string songId, out int zapPlayTime)
		{
			zapPlayTime = 0;
			using (System.Data.DataView view = new System.Data.DataView())
			{
				TableUtilitiy.SetDataTableFailSafe(view, _dbMaster.GetSongAttTable());
				view.RowFilter = string.Format("{0}='{1}' and {2}={3} and {4}={5}",
					"SONG_ID", (songId ?? "").Replace("'", "''"),
					"ATT_ID", SongAttTableColumnName.MusicSommelier.ATT_ID,
					"ATT_SUB_ID", SongAttTableColumnName.MusicSommelier.ATT_SUB_ID_PLAYBACKTIME);
				using (_dbMaster.Lock())
				{
					// A matching row with a null fourth value counts as absent, and callers then
					// fall back to their default length.
					if (view.Count > 0 && !view[0].Row.IsNull("INT_VALUE4"))
					{
						zapPlayTime = (int)view[0]["INT_VALUE4"];
						return true;
					}
				}
			}
			return false;
		}

		private bool SetUserZapTimeToDataBase(string songId, int newZapTime)
		{
			bool ret = false;
			try
			{
				int valX ;
				int valY ;
				int orgZapTime ;
				GetZapTime(songId, out valX, out valY, out orgZapTime ,MusicSommelierDataType .MusicSommelier );

				// A non-negative time is written as the third of four values with the others zero.
				// A negative time passes null values and clears the user flag.
				if (newZapTime >= 0)
				{
					int[] att = SongAttTableColumnName.MakeSongAttIntValue(0, 0, newZapTime,0);
					_dbMaster.SetSongAtt(songId, 1001, 1, att, null);
					PlayerPanelInfo.IsUserZapSetting = true;
				}
				else
				{
					_dbMaster.SetSongAtt(songId, 1001, 1, null, null);
					PlayerPanelInfo.IsUserZapSetting = false;
				}
				ret = true;
			}
			catch (System.Exception excpt)
			{
				// Any exception is shown in a message box and reported as false, and
				// PlayerPanelInfo is left as it was if the write throws.
				MessageBox.Show(excpt.Message
					, ProductName
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);

				ret = false;
			}

			return ret;
		}
		#endregion
	}
}
