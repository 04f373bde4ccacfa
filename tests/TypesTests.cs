/*
 * Checks how ManagedFilePath classifies a path string by its prefix, what it extracts from each
 * form and how its UniqueID compares paths. Also checks that SongInfo.Clone gives the copy its own
 * lists.
 */
using Xunit;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	public class TypesTests
	{
		[Fact]
		public void LocalPathKeepsItsComputerName()
		{
			// A "<//host>" prefix means a local path and keeps the host as ComputerName.
			var p = new ManagedFilePath("<//myhost>/home/u/Music/a.mp3");
			Assert.Equal(ManagedPathKind.Local, p.ManagedPathKind);
			Assert.Equal("myhost", p.ComputerName);
		}

		[Fact]
		public void RemovablePathCarriesTheVolumeSerial()
		{
			// A "<#…>" prefix means a removable path. Its digits are read as a hexadecimal
			// VolumeSerial.
			var p = new ManagedFilePath("<#1a2b3c4d>/MyMusic/a.mp3");
			Assert.Equal(ManagedPathKind.Removable, p.ManagedPathKind);
			Assert.Equal(0x1a2b3c4du, p.VolumeSerial);
		}

		[Fact]
		public void OtherPathIsUncWithTheServerName()
		{
			// Without angle brackets, a "//server/…" path counts as UNC.
			var p = new ManagedFilePath("//server/share/a.mp3");
			Assert.Equal(ManagedPathKind.UNC, p.ManagedPathKind);
			Assert.Equal("server", p.ComputerName);
		}

		[Fact]
		public void UniqueIdIgnoresLetterCaseOnly()
		{
			// Paths differing only in letter case share a UniqueID, while a different file name
			// gives a different one.
			Assert.Equal(new ManagedFilePath("<#0000abcd>/A.mp3").UniqueID, new ManagedFilePath("<#0000ABCD>/a.MP3").UniqueID);
			Assert.NotEqual(new ManagedFilePath("<#0000abcd>/a.mp3").UniqueID, new ManagedFilePath("<#0000abcd>/b.mp3").UniqueID);
		}

		[Fact]
		public void CloneHasItsOwnAttributeList()
		{
			var song = new SongInfo();
			song.SONG_ID = "12";
			song.SONG_NAME = " Title ";
			var att = new SongAttribute { ATT_ID = 1001, ATT_SUB_ID = 1 };
			att.INT_VALUE.Add(5);
			song.SONGATT.Add(att);
			song.PICTURE.Add(new System.Drawing.Bitmap(4, 3));

			var copy = (SongInfo)song.Clone();
			copy.SONGATT.Add(new SongAttribute { ATT_ID = 2001 });

			Assert.Equal("12", copy.SONG_ID);
			// SONG_NAME comes back without the surrounding spaces.
			Assert.Equal("Title", copy.SONG_NAME);
			// Adding to the copy's SONGATT leaves the source with its single attribute.
			Assert.Single(song.SONGATT);
			Assert.Equal(5, copy.SONGATT[0].INT_VALUE[0]);
			// disposing the copy leaves the source's pictures whole
			copy.Dispose();
			// The source picture still has its width of 4 after the copy is disposed.
			Assert.Equal(4, song.PICTURE[0].Width);
		}
	}
}
