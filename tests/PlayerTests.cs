using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalnodor.Music.File;
using Zalnodor.Music.Player;

namespace Zalnodor.Tests
{
	/// <summary>
	/// Zalnodor.Music.Player through the Windows Media (.wav) and QuickTime (.m4a) stand-ins. The
	/// players run on WinForms timers, so each test pumps messages on its own thread while waiting.
	/// </summary>
	public class PlayerTests
	{
		private static readonly object _startLock = new object();
		private static bool _started;

		/// <summary>What Program does at start-up: the QuickTime threads that MusicPlayer's .m4a player uses.</summary>
		internal static void StartQuickTime()
		{
			lock (_startLock)
			{
				if (!_started)
				{
					QTThread.Initialize();
					Assert.True(QTThread._IsAvailable);
					_started = true;
				}
			}
		}

		private static bool Pump(Func<bool> until, int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				if (until())
					return true;
				Thread.Sleep(20);
			}
			return until();
		}

		private static MusicPlayer NewPlayer(string path, List<CurrentPositionChangedEventArgs> positions, List<StopMusicPlaybackEventArgs> stops)
		{
			StartQuickTime();
			MusicPlayer player = new MusicPlayer();
			player.OnCurrentPositionChanged += (s, e) => positions.Add(e);
			player.OnStopMusicPlayback += (s, e) => stops.Add(e);
			Assert.True(player.SetPlayFileInfo(path, 0, 30, 0, 50));
			Assert.Equal(PlayState.Ready, player.PlayState);
			return player;
		}

		[Theory]
		[InlineData(".wav")]
		[InlineData(".m4a")]
		public void PlaysPausesAndSeeks(string ext)
		{
			string file = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "a" + ext), 2.5);
			var positions = new List<CurrentPositionChangedEventArgs>();
			var stops = new List<StopMusicPlaybackEventArgs>();
			MusicPlayer player = NewPlayer(file, positions, stops);
			Assert.Equal(ext == ".m4a", player.IsQuickTimeUsed);

			player.Volume = 40;
			player.VolumeMute = true;
			player.VolumeMute = false;
			player.Play();
			Assert.Equal(PlayState.Playing, player.PlayState);
			Assert.True(Pump(() => positions.Exists(p => p.CurrentPosition >= 1), 3000), "position does not move");
			// QuickTime reads the length from the file (2.5 s rounds up to 3); Windows Media reports
			// the length the caller gave.
			Assert.Equal(ext == ".m4a" ? 3 : 0, positions[positions.Count - 1].Duration);

			player.Pause();
			Assert.Equal(PlayState.Paused, player.PlayState);
			Pump(() => false, 300);
			int count = positions.Count;
			Pump(() => false, 600);
			Assert.Equal(count, positions.Count);

			player.SeekPosition = 0;
			player.Play();
			Assert.True(Pump(() => positions.Count > count, 1000));
			Assert.Equal(0, positions[count].CurrentPosition);
			Assert.Equal(40, player.Volume);
			player.Stop();
			Assert.Equal(PlayState.Stopped, player.PlayState);
		}

		[Theory]
		[InlineData(".wav")]
		[InlineData(".m4a")]
		public void NaturalEndRaisesTheStopEventOnce(string ext)
		{
			string file = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "b" + ext), 1.5);
			var positions = new List<CurrentPositionChangedEventArgs>();
			var stops = new List<StopMusicPlaybackEventArgs>();
			MusicPlayer player = NewPlayer(file, positions, stops);

			player.Play();
			Assert.True(Pump(() => stops.Count > 0, 4000), "no stop event at the end");
			Pump(() => false, 800);
			Assert.Single(stops);
			Assert.Equal(PlaybackStopState.MediaEnded, stops[0].State);
			Assert.Equal(PlayState.Stopped, player.PlayState);
		}

		[Theory]
		[InlineData(".wav")]
		[InlineData(".m4a")]
		public void ZapPlayStopsAtTheExcerptEnd(string ext)
		{
			string file = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "c" + ext), 6);
			var positions = new List<CurrentPositionChangedEventArgs>();
			var stops = new List<StopMusicPlaybackEventArgs>();
			MusicPlayer player = NewPlayer(file, positions, stops);

			DateTime start = DateTime.Now;
			player.ZapPlay(1, 1);
			Assert.Equal(PlayState.ZapPlaying, player.PlayState);
			Assert.True(Pump(() => stops.Count > 0, 5000), "the excerpt does not stop");
			// Excerpt 1 s..2 s: it ends when the position passes 2 s, well before the file's end.
			Assert.InRange((DateTime.Now - start).TotalSeconds, 1, 3.5);
			Assert.Equal(PlaybackStopState.MediaEnded, stops[stops.Count - 1].State);
			Assert.Equal(PlayState.Stopped, player.PlayState);
		}

		[Fact]
		public void ZapPlayEndRestoresTheVolumeAndStopsOnce()
		{
			string file = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "d.wav"), 9);
			var positions = new List<CurrentPositionChangedEventArgs>();
			var stops = new List<StopMusicPlaybackEventArgs>();
			MusicPlayer player = NewPlayer(file, positions, stops);
			player.ZapPlay(1, 4);
			Assert.True(Pump(() => stops.Count > 0, 9000), "the excerpt does not stop");
			Pump(() => false, 500);
			Assert.Single(stops);
			Assert.Equal(50, player.Volume);
		}

		[Fact]
		public void CrossfadePreviewPlaysTailAndHeadAndReportsStates()
		{
			StartQuickTime();
			string folder = TestMedia.NewFolder();
			string first = TestMedia.Tone(Path.Combine(folder, "first.m4a"), 8);
			string second = TestMedia.Tone(Path.Combine(folder, "second.wav"), 8);
			CrossfadePreviewPlayer preview = new CrossfadePreviewPlayer();
			var states = new List<CrossfadePreviewPlayState>();
			var positions = new List<double>();
			preview.PlayStateChanged += e => { if (states.Count == 0 || states[states.Count - 1] != e.PlayState) states.Add(e.PlayState); };
			preview.OnCurrentPositionChanged += (s, e) => positions.Add(e.CurrentPosition);

			Assert.True(preview.SetPreviewFileInfo(first, second, 1));
			preview.Play(false);
			// Tail of the first (margin 5 s before its fade point) and head of the second: about 11 s.
			Assert.True(Pump(() => states.Contains(CrossfadePreviewPlayState.Stop), 16000), "the preview does not end");

			Assert.Equal(new[] { CrossfadePreviewPlayState.Ready, CrossfadePreviewPlayState.Playing, CrossfadePreviewPlayState.Stop }, states.ToArray());
			Assert.InRange(positions[positions.Count - 1], 10, 12);
		}

		[DllImport("libX11")]
		private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11")]
		private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, long[] xevent);
		[DllImport("libX11")]
		private static extern int XFlush(IntPtr display);
		[DllImport("libX11")]
		private static extern int XCloseDisplay(IntPtr display);

		/// <summary>
		/// A scroll waits for the X server's NoExpose on the display connection that all threads
		/// share; while the QuickTime threads run, a UI thread scrolls a bar 3000 times. A scroll whose
		/// event another thread took never returns: the watchdog ends the loop, sends such an event
		/// from a second connection until the thread is free, and fails.
		/// </summary>
		[Fact]
		public void ScrollsDoNotHangWhileQuickTimeThreadsRun()
		{
			StartQuickTime();
			HScrollBar bar = null;
			bool stop = false;
			Thread ui = new Thread(() =>
			{
				using (Form form = new Form())
				{
					bar = new HScrollBar { Dock = DockStyle.Top, Maximum = 100 };
					form.Controls.Add(bar);
					form.Show();
					for (int i = 0; i < 3000 && !Volatile.Read(ref stop); i++)
					{
						bar.Value = i % 2 * 10;
						Application.DoEvents();
					}
				}
			});
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			if (ui.Join(30000))
				return;
			Volatile.Write(ref stop, true);
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			long[] noExpose = new long[24];
			noExpose[0] = 14;
			noExpose[4] = bar.Handle.ToInt64();
			for (int i = 0; i < 20 && ui.IsAlive; i++)
			{
				XSendEvent(display, bar.Handle, false, IntPtr.Zero, noExpose);
				XFlush(display);
				ui.Join(500);
			}
			XCloseDisplay(display);
			Assert.Fail("a scroll waited for an X event that another thread took");
		}
	}
}
