/*
 * Checks the music file layer end to end with real media that ffmpeg makes. It covers M4A tag
 * rewrites that must leave the audio readable, WAV and M4A song files read through SongFinder,
 * SongFinder's file mask and folder walk, and managed paths for local and removable files. It also
 * covers WMA encoding, the background media converter and its request channel. SongFinder's file
 * mask is shared static state, so each test that changes it puts the old mask back in a finally
 * block. Audio checks compare decoded PCM bytes, not file bytes, so tag edits may move boxes but
 * never change the samples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>Zalnodor.Music.File: tag editors, song files, SongFinder, managed paths, converter queue.</summary>
	public class MusicFileTests
	{
		/// <summary>
		/// Decodes any file ffmpeg reads into raw signed 16-bit little-endian PCM and returns the
		/// bytes, so two versions of a file can be compared by their audio alone.
		/// </summary>
		static byte[] Decode(string file)
		{
			string wav = file + ".decoded.wav";
			// The -f s16le option makes the output headerless raw samples despite the .wav name,
			// and -y lets a leftover file from an earlier run be overwritten.
			TestMedia.Run("ffmpeg", "-y -loglevel error -i \"" + file + "\" -f s16le \"" + wav + "\"");
			byte[] pcm = File.ReadAllBytes(wav);
			File.Delete(wav);
			return pcm;
		}

		/// <summary>
		/// ffmpeg writes moov after mdat here, so growing the tags does not move the sample data.
		/// Only the rewritten moov must still point at the same mdat.
		/// </summary>
		[Fact]
		public void M4aTagsAreReadAndRewrittenWithMoovAtTheEnd()
		{
			// ffmpeg's default layout: ftyp, free, mdat, moov.
			string m4a = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a.m4a"), 1, 440, "title", "Old", "artist", "Someone");
			byte[] audio = Decode(m4a);
			using (M4ATagEditor editor = new M4ATagEditor(m4a))
			{
				// The title ffmpeg wrote as title=Old is found under the ©nam atom.
				Assert.Equal("Old", editor.GetText("\u00a9nam"));
				Assert.True(editor.FindType("M4A "));
				editor.SetText("\u00a9nam", "A much longer title than the one ffmpeg wrote into this file");
				editor.SetTrackNumber(7);
				editor.Write();
			}
			using (M4ATagEditor editor = new M4ATagEditor(m4a, false))
			{
				Assert.Equal("A much longer title than the one ffmpeg wrote into this file", editor.GetText("\u00a9nam"));
				Assert.Equal("Someone", editor.GetText("\u00a9ART"));
				Assert.Equal(7, editor.GetTrackNumber());
			}
			// Identical decoded PCM shows the longer metadata did not damage the audio or the
			// offsets that locate it.
			Assert.Equal(audio, Decode(m4a));
		}

		[Fact]
		public void M4aWriteGrowingPastTheFreeBoxKeepsStcoAndMdatInStep()
		{
			// ftyp, moov, free (8 bytes), mdat: growth is more than the free box can give.
			string dir = TestMedia.NewFolder();
			string m4a = Path.Combine(dir, "b.m4a");
			// +faststart puts moov before mdat, so a 300-byte album name cannot fit in the free
			// box and mdat has to shift. Every stco chunk offset must shift by the same amount, or
			// decoding would read the wrong bytes.
			TestMedia.Run("ffmpeg", "-y -loglevel error -f lavfi -i \"sine=frequency=440:sample_rate=44100:duration=1\" -ac 2 -c:a aac -metadata title=Old -movflags +faststart \"" + m4a + "\"");
			byte[] audio = Decode(m4a);
			using (M4ATagEditor editor = new M4ATagEditor(m4a))
			{
				editor.SetText("\u00a9alb", new string('x', 300));
				editor.Write();
			}
			using (M4ATagEditor editor = new M4ATagEditor(m4a, false))
			{
				Assert.Equal(new string('x', 300), editor.GetText("\u00a9alb"));
				// The title that was already there survives the rewrite of the ilst.
				Assert.Equal("Old", editor.GetText("\u00a9nam"));
			}
			Assert.Equal(audio, Decode(m4a));
		}

		[Fact]
		public void M4aWriteShrinkingByALetterKeepsMdatForTheNextWrite()
		{
			// ftyp, moov, free (8 bytes), mdat: one letter less is given to the free box.
			string m4a = Path.Combine(TestMedia.NewFolder(), "s.m4a");
			// Same faststart layout as above: moov before mdat, with a small free box between
			// them.
			TestMedia.Run("ffmpeg", "-y -loglevel error -f lavfi -i \"sine=frequency=440:sample_rate=44100:duration=1\" -ac 2 -c:a aac -metadata title=Old -movflags +faststart \"" + m4a + "\"");
			byte[] audio = Decode(m4a);
			using (M4ATagEditor editor = new M4ATagEditor(m4a))
			{
				// "Old" becomes "Ol", one byte shorter. That byte goes to the free box, so mdat
				// stays where it is.
				editor.SetText("\u00a9nam", "Ol");
				editor.Write();
			}
			using (M4ATagEditor editor = new M4ATagEditor(m4a))
			{
				// The second write grows past the free box. It only decodes correctly if the first
				// write left mdat and its offsets consistent.
				editor.SetText("\u00a9alb", new string('x', 300));
				editor.Write();
			}
			Assert.Equal(audio, Decode(m4a));
		}

		[Fact]
		public void M4aSongFileReadsTagsThroughTheEditorAndLengthThroughQuickTime()
		{
			// The M4A song file gets its length through QuickTime, whose threads must be running
			// first. StartQuickTime starts them once for all tests.
			PlayerTests.StartQuickTime();
			string m4a = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "f.m4a"), 2, 440, "title", "Tune", "album", "Record");
			FileMask old = SongFinder.GetFileMask();
			try
			{
				SongFinder.SetFileMask(FileMask.M4A);
				ISongFile file = SongFinder.GetSongFile(m4a);
				ISongInfo info = file.readSongInfo();
				Assert.Equal("Tune", info.SONG_NAME);
				Assert.Equal("Record", info.ALBUM_NAME);
				// A 2-second tone reports a DURATION of 2.
				Assert.Equal(2, info.DURATION);
				Assert.Equal(44100, info.SAMPLE_RATE);
				Assert.Equal(2, info.SAMPLE_CH);
				using (BinaryReader pcm = file.getPCMReader())
				{
					// 44100 × 4 = 176400 bytes is one second of 44.1 kHz stereo 16-bit PCM. The
					// reader returns all of it.
					Assert.Equal(44100 * 4, pcm.ReadBytes(44100 * 4).Length);
				}

				info.SONG_NAME = "Renamed";
				file.writeSongInfo(info);
				// A fresh song file for the same path reads the written title back from disk.
				Assert.Equal("Renamed", SongFinder.GetSongFile(m4a).readSongInfo().SONG_NAME);
			}
			finally
			{
				SongFinder.SetFileMask(old);
			}
		}

		[Fact]
		public void WaveInfoTagsRoundTrip()
		{
			string wav = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "c.wav"), 1);
			ISongFile file = SongFinder.GetSongFile(wav);
			ISongInfo info = file.readSongInfo();
			Assert.Equal(1, info.DURATION);
			info.SONG_NAME = "Song";
			info.ARTIST_NAME = "Artist";
			info.ALBUM_NAME = "Album";
			info.ALBUM_TRACK = 3;
			file.writeSongInfo(info);

			ISongInfo back = SongFinder.GetSongFile(wav).readSongInfo();
			Assert.Equal("Song", back.SONG_NAME);
			Assert.Equal("Artist", back.ARTIST_NAME);
			Assert.Equal("Album", back.ALBUM_NAME);
			Assert.Equal(3, back.ALBUM_TRACK);
			// Rewriting the tags keeps the format fields, such as the 44100 sample rate.
			Assert.Equal(44100, back.SAMPLE_RATE);
		}

		[Fact]
		public void SongFinderChoosesSongFilesByExtensionAndMask()
		{
			string dir = TestMedia.NewFolder();
			TestMedia.Tone(Path.Combine(dir, "1.wav"), 0.2);
			TestMedia.Tone(Path.Combine(dir, "2.m4a"), 0.2);
			File.WriteAllText(Path.Combine(dir, "3.txt"), "x");
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			TestMedia.Tone(Path.Combine(dir, "sub", "4.wav"), 0.2);
			FileMask old = SongFinder.GetFileMask();
			try
			{
				SongFinder.SetFileMask(FileMask.WAV | FileMask.M4A);
				// The walk includes sub/4.wav from the subfolder. It skips 3.txt because of its
				// extension, and it maps each extension to its own song file type.
				List<string> found = SongFinder.find(dir).Select(f => Path.GetFileName(f.filePath) + ":" + f.GetType().Name).ToList();
				Assert.Equal(new[] { "1.wav:WaveSongFile", "2.m4a:M4ASongFile", "4.wav:WaveSongFile" }, found);

				SongFinder.SetFileMask(FileMask.WAV);
				// Once M4A is outside the mask, GetSongFile returns null for an .m4a file.
				Assert.Null(SongFinder.GetSongFile(Path.Combine(dir, "2.m4a")));
			}
			finally
			{
				SongFinder.SetFileMask(old);
			}
			// Genre 17 maps to "Rock".
			Assert.Equal("Rock", SongFinder.GetGenreString(17));
		}

		[Fact]
		public void SongFinderFolderPatternsUseThisMachinesSeparator()
		{
			string dir = TestMedia.NewFolder();
			foreach (string sub in new[] { "Ab", "Cd" })
			{
				Directory.CreateDirectory(Path.Combine(dir, sub));
				File.WriteAllText(Path.Combine(dir, sub, "x.wav"), "");
			}
			// The folder itself covers its subfolders.
			List<string> files = SongFinder.enumFiles(new[] { Path.Combine(dir, "Cd"), dir, Path.Combine(dir, "Ab") }).ToList();
			// The three roots overlap, because dir already contains Ab and Cd, yet each of the two
			// x.wav files is listed exactly once.
			Assert.Equal(2, files.Count);
			Assert.Equal(2, files.Distinct().Count());
		}

		[Fact]
		public void ManagedPathOfALocalFileResolvesBack()
		{
			string file = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "d.wav"), 0.2);
			ManagedPathContext ctx = ManagedPathContext.Create();
			IManagedFilePath managed = ctx.GetManagedPath(file);
			Assert.Equal(ManagedPathKind.Local, managed.ManagedPathKind);
			// The managed string alone, wrapped in a new ManagedFilePath, resolves back to the
			// same real path.
			Assert.Equal(file, ctx.GetRealPath(new ManagedFilePath(managed.ManagedPath)));
		}

		[Fact]
		public void RefreshFindsAStandInRemovableDriveAndItsPathsResolveBack()
		{
			// A directory under /mnt stands in for a USB drive.
			string drive = "/mnt/zt_" + Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(Path.Combine(drive, "Music"));
			try
			{
				string file = Path.Combine(drive, "Music", "e.wav");
				File.WriteAllText(file, "");
				// the drive's serial comes from the device settings that registration writes there
				ITargetDevice device = StandardTargetDevice.CreateUSBDevice("dev", new ManagedFilePath(), 0,
					PictureContents.FromImage(new System.Drawing.Bitmap(16, 16)), FileMask.All);
				// This TargetID becomes the serial the drive is known by once the settings file is
				// read back.
				device.TargetID = 0x5eed1234;
				Directory.CreateDirectory(Path.Combine(drive, "zalnodor.dap"));
				using (Stream settings = File.Create(Path.Combine(drive, "zalnodor.dap", "config.settings")))
					new System.Runtime.Serialization.Formatters.Soap.SoapFormatter().Serialize(settings, device);
				ManagedPathContext ctx = ManagedPathContext.Create();
				// Refresh scans for drives and picks up this one through its config.settings file.
				ctx.Refresh();
				Assert.Contains(ctx.GetTargetDrives(), d => d.RootDirectory.FullName == drive);
				IManagedFilePath managed = ctx.GetManagedPathForRemovableTarget(file);
				Assert.Equal(ManagedPathKind.Removable, managed.ManagedPathKind);
				// A removable managed path is "<#serial>" in lowercase hex, followed by the path
				// relative to the drive root with forward slashes.
				Assert.Equal("<#5eed1234>/Music/e.wav", managed.ManagedPath);
				Assert.Equal(file, ctx.GetRealPath(managed));
			}
			finally
			{
				// The drive folder is deleted recursively even if an assertion failed.
				Directory.Delete(drive, true);
			}
		}

		[Fact]
		public void WmaEncoderEncodesAWaveForCrossFade()
		{
			string dir = TestMedia.NewFolder();
			string wav = TestMedia.Tone(Path.Combine(dir, "g.wav"), 1);
			string wma = Path.Combine(dir, "g.wma");
			bool cancel = false;
			List<int> progress = new List<int>();
			using (Stream pcm = File.OpenRead(wav))
			using (Stream output = File.Create(wma))
			{
				// cancel stays false, so the encode runs to completion. Each progress value the
				// encoder reports is recorded.
				Assert.True(new WmaEncoder().EncodeForCrossFade(pcm, output, ref cancel, now => progress.Add(now)));
			}
			// The last progress report is 100.
			Assert.Equal(100, progress[progress.Count - 1]);
			// 1 s of 44.1 kHz stereo 16-bit PCM comes back out of the WMA file.
			Assert.InRange(Decode(wma).Length, 44100 * 4 * 95 / 100, 44100 * 4 * 110 / 100);
			// Converting bitrate 96 to a standard profile ID and back gives 96 again.
			Assert.Equal(96, WmaEncoderBase.GetBitrateByStandardProfileID(WmaEncoderBase.GetStandardProfileIdByBitrate(96)));
		}

		[Fact]
		public void MediaConverterTurnsAnM4aIntoATemporaryWma()
		{
			string m4a = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "h.m4a"), 1);
			MediaConverter converter = new MediaConverter();
			Assert.True(converter.IsAvailable);
			ManualResetEvent done = new ManualResetEvent(false);
			MediaConverterMediaConvertedEventArgs result = null;
			// The completion event may arrive on another thread. It stores the arguments and
			// signals the waiting test.
			converter.DoWorkCompleted += e => { result = e; done.Set(); };
			try
			{
				Assert.True(converter.DoWork(new List<string> { m4a }));
				// The test allows 30 s for the conversion before failing.
				Assert.True(done.WaitOne(30000));
			}
			finally
			{
				// The worker is stopped even when the wait or DoWork fails.
				converter.StopWork();
			}
			Assert.Equal(MediaConvetedResult.Success, result.Result);
			// ConvertedFileNameList maps the source path to the WMA file that the completion event
			// names.
			Assert.Equal(result.WMFEventArgs.WmaFileName, converter.ConvertedFileNameList[m4a]);
			// The decoded length allows 95 % to 110 % of one second, 167580 to 194040 bytes, for
			// encoder padding.
			Assert.InRange(Decode(result.WMFEventArgs.WmaFileName).Length, 44100 * 4 * 95 / 100, 44100 * 4 * 110 / 100);
			// The temporary WMA is removed by the test.
			File.Delete(result.WMFEventArgs.WmaFileName);
		}

		[Fact]
		public void ConverterChannelHandsOutUrgeFirstAndBlocksWhenEmpty()
		{
			MediaConverterRequestChannel channel = new MediaConverterRequestChannel("test");
			channel.PutRequest(new MediaConverterRequest(MediaConverterRequestId.Execute, "a"), RequestPriority.Normal);
			channel.PutRequest(new MediaConverterRequest(MediaConverterRequestId.Execute, "b"), RequestPriority.Normal);
			channel.PutRequest(new MediaConverterRequest(MediaConverterRequestId.QuitThread, null), RequestPriority.Urge);
			// QuitThread was put last but comes out first, because Urge requests go ahead of
			// Normal ones.
			Assert.Equal(MediaConverterRequestId.QuitThread, channel.TakeRequest().RequestId);
			// Normal requests come out in the order they were put.
			Assert.Equal("a", channel.TakeRequest().Param);
			Assert.Equal("b", channel.TakeRequest().Param);

			MediaConverterRequest taken = null;
			Thread taker = new Thread(() => taken = channel.TakeRequest());
			taker.Start();
			// On an empty channel TakeRequest blocks, so the thread is still waiting after 200 ms.
			Assert.False(taker.Join(200));
			// Putting a request wakes the blocked taker, which receives exactly this request.
			channel.PutRequest(new MediaConverterRequest(MediaConverterRequestId.Cancel, null), RequestPriority.Normal);
			Assert.True(taker.Join(5000));
			Assert.Equal(MediaConverterRequestId.Cancel, taken.RequestId);
		}
	}
}
