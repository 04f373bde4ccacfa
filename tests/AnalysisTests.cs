using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>
	/// Zalnodor.Music.COM: song analysis (MusicSommelier), background analysis and auto playlists,
	/// on the engine stand-ins of stubs/MusicEngine.
	/// </summary>
	[Collection("Database")]
	public class AnalysisTests
	{
		/// <summary>
		/// Runs one analysis with the file's byte length, the given duration, and a fixed 44100 Hz
		/// stereo format. The sommelier is disposed before returning. If the analysis refuses, data
		/// is left as constructed.
		/// </summary>
		static MusicSommelier.AnalyzedData Analyze(string path, uint durationMs, out bool ok)
		{
			MusicSommelier.AnalyzedData data = new MusicSommelier.AnalyzedData();
			using (MusicSommelier sommelier = new MusicSommelier())
			{
				ok = sommelier.AnalyzeOnePath(false, path, (uint)new FileInfo(path).Length, durationMs, 44100, 2, ref data, null);
			}
			return data;
		}

		[Fact]
		public void AnalyzeOnePathGivesTonesOfDifferentCharacterDifferentPoints()
		{
			string dir = TestMedia.NewFolder();
			string low = TestMedia.Tone(Path.Combine(dir, "low.mp3"), 25, 150);
			string high = TestMedia.Tone(Path.Combine(dir, "high.wav"), 25, 4000);

			bool okLow, okHigh;
			MusicSommelier.AnalyzedData a = Analyze(low, 25000, out okLow);
			MusicSommelier.AnalyzedData b = Analyze(high, 25000, out okHigh);

			Assert.True(okLow);
			Assert.True(okHigh);
			Assert.InRange(a.X, -4f, 4f);
			Assert.InRange(a.Y, -4f, 4f);
			// Only the gap between the 150 Hz and 4000 Hz tones is checked, not where either one
			// lands, so it must exceed 1.
			Assert.True(Math.Abs(a.X - b.X) > 1, "X " + a.X + " / " + b.X);
			Assert.True(a.Nrm_Avg > 0);
		}

		[Fact]
		public void AnalyzeOnePathRefusesSongsUnderTwentySeconds()
		{
			string wav = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "short.wav"), 10, 440);

			bool ok;
			// A 10 s tone is below the twenty-second limit. A refused analysis leaves data at its
			// defaults, so X and Nrm_Peak read zero.
			MusicSommelier.AnalyzedData data = Analyze(wav, 10000, out ok);

			Assert.False(ok);
			Assert.Equal(0f, data.X);
			Assert.Equal(0, data.Nrm_Peak);
		}

		[Fact]
		public void AnalyzeOnePathTakesAClippedTone()
		{
			string wav = Path.Combine(TestMedia.NewFolder(), "loud.wav");
			// The volume filter multiplies the amplitude by 20, which drives the sine past full
			// scale so the samples clip.
			TestMedia.Run("ffmpeg", "-y -loglevel error -f lavfi -i \"sine=frequency=440:sample_rate=44100:duration=25\" -af volume=20 -ac 2 \"" + wav + "\"");

			bool ok;
			MusicSommelier.AnalyzedData data = Analyze(wav, 25000, out ok);

			Assert.True(ok);
			Assert.True(data.Nrm_Avg > 0);
		}

		/// <summary>
		/// IDs step by 3 from 1000, fX stays within -1..1, and fY cycles through -4..4. For
		/// example, i = 10 gives ID 1030 and fY = -3.
		/// </summary>
		static AutoPlaylist.ID_XY[] Candidates(int count)
		{
			AutoPlaylist.ID_XY[] songs = new AutoPlaylist.ID_XY[count];
			for (int i = 0; i < count; i++)
			{
				songs[i].dwID = (uint)(1000 + 3 * i);
				songs[i].fX = (float)Math.Sin(i);
				songs[i].fY = (float)(i % 9) - 4f;
			}
			return songs;
		}

		[Fact]
		public void CreateAutoPlaylistReturnsListSizeIdsFromTheCandidates()
		{
			AutoPlaylist auto = new AutoPlaylist();
			AutoPlaylist.ID_XY[] songs = Candidates(40);

			uint[] list = auto.CreateAutoPlaylist(songs, 40, auto.CreateUplistInfo(0f, 0.3f, 0.7f, 1f), 10, 40);

			Assert.Equal(10, list.Length);
			// Ten distinct IDs means no candidate is picked twice.
			Assert.Equal(10, list.Distinct().Count());
			Assert.All(list, id => Assert.Contains(songs, s => s.dwID == id));
		}

		[Fact]
		public void CreateAutoPlaylistOverFifteenHundredCandidatesGoesThroughTheWorkArea()
		{
			AutoPlaylist auto = new AutoPlaylist();
			AutoPlaylist.ID_XY[] songs = Candidates(2000);

			uint[] list = auto.CreateAutoPlaylist(songs, 2000, auto.CreateUplistInfo(1f, 0.7f, 0.3f, 0f), 30, 2000);

			Assert.Equal(30, list.Length);
			Assert.All(list, id => Assert.Contains(songs, s => s.dwID == id));
		}

		/// <summary>A song of the library as the import adds it: file info from SongFinder, 1001/0 still zero.</summary>
		static string AddUnanalysedSong(IMasterDatabase2 db, string path)
		{
			// This assumes SongFinder yields at least one entry for a file that exists.
			ISongInfo info = SongFinder.find(path)[0].readSongInfo();
			string id = db.AddSong_NoEvent(0, info, null);
			db.SetSongAtt(id, 1001, 0, new int[] { 0, 0, 0, 0 }, null);
			return id;
		}

		[Fact]
		public void BackgroundAnalyzeWritesTheAttributesOfEveryUnanalysedSong()
		{
			string dir = TestMedia.NewFolder();
			string libraryPath = Path.Combine(dir, "data", "zalnodor.db");
			Directory.CreateDirectory(Path.GetDirectoryName(libraryPath));
			using (IMasterDatabase2 db = DatabaseObjectBuilder.CreateMasterDBObject2())
			{
				db.CreateDatabase(libraryPath);
				db.OpenDatabase(libraryPath);
				string[] ids =
				{
					AddUnanalysedSong(db, TestMedia.Tone(Path.Combine(dir, "one.wav"), 24, 200, "title", "One")),
					AddUnanalysedSong(db, TestMedia.Tone(Path.Combine(dir, "two.mp3"), 24, 3000, "title", "Two")),
				};

				List<AnalizFinishedFileNotifyEventArgs> finished = new List<AnalizFinishedFileNotifyEventArgs>();
				ManualResetEvent completed = new ManualResetEvent(false);
				BackgroundAnalyze analyze = new BackgroundAnalyze(null, db);
				analyze.AnalysisSetting = BackgroundAnalysisSettings.Highest;
				// The list is locked because the notification can arrive on the analysis thread.
				analyze.OnAnalizeFinishedFilesNotify += (s, e) => { lock (finished) finished.Add(e); };
				analyze.OnAnalyzeCompleted += (s, e) => completed.Set();
				analyze.Start();
				// The 60 s bound keeps a stuck run from hanging the test. Stop runs whether or not
				// completion arrived.
				bool done = completed.WaitOne(TimeSpan.FromSeconds(60));
				analyze.Stop();

				Assert.True(done);
				// Both sides are sorted because the finish order is not fixed. Equal sequences
				// also mean each song is reported exactly once.
				Assert.Equal(ids.OrderBy(i => i), finished.Select(e => e.SongId).OrderBy(i => i));
				Assert.All(finished, e => Assert.Equal(BackAnalyisResult.Successed, e.Result));
				foreach (string id in ids)
				{
					System.Data.DataRow[] impression = db.GetSongAttTable().Select("SONG_ID='" + id + "' and ATT_ID=1001 and ATT_SUB_ID=0");
					System.Data.DataRow[] loudness = db.GetSongAttTable().Select("SONG_ID='" + id + "' and ATT_ID=1003 and ATT_SUB_ID=1");
					Assert.Single(impression);
					// The zeros written by AddUnanalysedSong must have been replaced.
					Assert.NotEqual(0, (int)impression[0]["INT_VALUE1"]);
					Assert.Single(loudness);
					Assert.NotEqual(0, (int)loudness[0]["INT_VALUE1"]);
				}
			}
		}
	}
}
