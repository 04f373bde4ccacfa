/*
 * Tests that MP3 and WMA files opened through SongFinder read their tags, write them back, and
 * decode to PCM. Each test writes a fresh tone file with TestMedia.Tone into a new folder, so no
 * test depends on another test's file.
 */
using System.IO;
using Xunit;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>
	/// .mp3/.wma files through WMFSongFile as the program opens them (SongFinder), on the Windows Media stand-in.
	/// </summary>
	public class WindowsMediaTests
	{
		[Theory]
		[InlineData(".mp3")]
		[InlineData(".wma")]
		public void ReadsTagsWritesThemAndReadsThemBack(string extension)
		{
			string path = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "tone" + extension), 3, 440,
				"title", "Tone", "artist", "Player", "album", "Disc", "track", "4");

			ISongInfo info = SongFinder.GetSongFile(path).readSongInfo();
			Assert.Equal("Tone", info.SONG_NAME);
			Assert.Equal("Player", info.ARTIST_NAME);
			Assert.Equal("Disc", info.ALBUM_NAME);
			Assert.Equal(4, info.ALBUM_TRACK);
			Assert.Equal(3, info.DURATION);
			Assert.Equal(44100, info.SAMPLE_RATE);
			Assert.Equal(2, info.SAMPLE_CH);

			info.SONG_NAME = "Other";
			info.ALBUM_TRACK = 7;
			info.YEAR = "1999";
			// Each step reopens the file through SongFinder, so the read-back shows what was
			// stored on disk rather than the edited object. The artist and album checks show that
			// untouched tags survive the write.
			SongFinder.GetSongFile(path).writeSongInfo(info);

			ISongInfo back = SongFinder.GetSongFile(path).readSongInfo();
			Assert.Equal("Other", back.SONG_NAME);
			Assert.Equal("Player", back.ARTIST_NAME);
			Assert.Equal("Disc", back.ALBUM_NAME);
			Assert.Equal(7, back.ALBUM_TRACK);
			Assert.Equal("1999", back.YEAR);
		}

		[Fact]
		public void PCMReaderHoldsTheWholeTone()
		{
			string path = TestMedia.Tone(Path.Combine(TestMedia.NewFolder(), "tone.wma"), 2);
			using (BinaryReader reader = SongFinder.GetSongFile(path).getPCMReader())
			{
				// 2 s of 44.1 kHz 16-bit stereo, give or take the codec's last frame (0.1 s).
				Assert.InRange(reader.BaseStream.Length, (2 * 44100 - 4410) * 4, (2 * 44100 + 4410) * 4);
			}
		}
	}
}
