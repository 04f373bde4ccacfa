/*
 * Checks what DAPTransferor writes for a device that DatabaseTests.SyncedDevice has filled and
 * synchronized. Run writes a DAP file, which is read back through a UTF-16 BinaryReader to check
 * its header, table of contents and sections, and a .kad file whose last two bytes hold a
 * checksum; DeleteDapDB then removes both kinds while keeping the device database. A second test
 * passes a playlist name with a character outside the Basic Multilingual Plane and looks for it in
 * the decoded file followed by a NUL.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using Zalnodor.Music.Database;
using Zalnodor.Music.Database.DAP;
using Zalnodor.Music.Types;

namespace Zalnodor.Tests
{
	/// <summary>
	/// DAPTransferor writes the device's DAP files from a synchronized device database.
	/// </summary>
	[Collection("Database")]
	public class DAPTests
	{
		/// <summary>
		/// Reads chars until a NUL and returns them without the terminator; with the reader's
		/// Unicode encoding each char takes two bytes. If no NUL comes before the end of the
		/// stream, ReadChar throws.
		/// </summary>
		private static string ReadSZ(BinaryReader r)
		{
			StringBuilder sb = new StringBuilder();
			for (char c = r.ReadChar(); c != '\0'; c = r.ReadChar()) sb.Append(c);
			return sb.ToString();
		}

		[Fact]
		public void RunWritesFilesWhoseTocIsConsistentAndDeleteRemovesThem()
		{
			string root;
			ITargetDevice dev = DatabaseTests.SyncedDevice(out root);
			string folder = Path.Combine(root, "zalnodor.dap");
			DAPTransferor dap = new DAPTransferor();
			int phases = 0;
			using (IUSBDatabase2 usb = DatabaseObjectBuilder.OpenUSBDatabase(dev, false))
			{
				// The callback receives the phase number and the phase total. It keeps the total
				// and returns true so Run goes on; three phases are expected.
				Assert.True(dap.Run(usb, dev, delegate(int n, int total) { phases = total; return true; }, new Version(1, 2, 3, 4)));
			}
			Assert.Equal(3, phases);

			byte[] data = File.ReadAllBytes(Path.Combine(folder, "zalnodor.dap"));
			using (BinaryReader r = new BinaryReader(new MemoryStream(data), Encoding.Unicode))
			{
				// The first Int32 of the file must be 1; the table of contents starts at
				// DAPTransferor.TocOffset.
				Assert.Equal(1, r.ReadInt32());
				r.BaseStream.Position = DAPTransferor.TocOffset;
				int[] toc = new int[31];
				for (int i = 0; i < toc.Length; i++)
				{
					toc[i] = r.ReadInt32();
					// Each of the 31 entries must point past the table itself (TocOffset plus 31
					// four-byte entries) and leave room for at least one Int32 count before the
					// end of the file.
					Assert.InRange(toc[i], DAPTransferor.TocOffset + 31 * 4, data.Length - 4);
				}
				r.BaseStream.Position = toc[0];		// TrackInfo
				// Each section opens with an Int32 count: two tracks, since only a and b were
				// copied to the device.
				Assert.Equal(2, r.ReadInt32());
				r.BaseStream.Position = toc[3];		// FileName
				Assert.Equal(2, r.ReadInt32());
				Assert.Equal("a.mp3", ReadSZ(r));
				r.BaseStream.Position = toc[21];	// PlaylistTitle
				Assert.Equal(1, r.ReadInt32());
				Assert.Equal("P1", ReadSZ(r));
				r.BaseStream.Position = toc[22];	// PlaylistTrackId: b then a
				Assert.Equal(2, r.ReadInt32());
				// The file-name section lists a.mp3 first, so a is track 1 and b is track 2, and
				// the order b, a reads as 2, 1.
				Assert.Equal(new[] { 2, 1 }, new[] { r.ReadInt32(), r.ReadInt32() });
			}
			byte[] kad = File.ReadAllBytes(Path.Combine(folder, "0001.kad"));
			int sum = 0;
			// The checksum is the low 16 bits of the sum of every byte but the last two, stored
			// big-endian in those two. For example, bytes 01 02 03 followed by 00 06.
			for (int i = 0; i < kad.Length - 2; i++) sum += kad[i];
			Assert.Equal(sum & 0xffff, (kad[kad.Length - 2] << 8) | kad[kad.Length - 1]);

			// DeleteDapDB removes the DAP file and every .kad file but leaves musiclib.db, the
			// database that sync wrote.
			dap.DeleteDapDB(dev);
			Assert.False(File.Exists(Path.Combine(folder, "zalnodor.dap")));
			Assert.Empty(Directory.GetFiles(folder, "*.kad"));
			Assert.True(File.Exists(Path.Combine(folder, "musiclib.db")));
		}

		[Fact]
		public void RunWritesANameOutsideTheBasicPlaneAsItsTwoUtf16Units()
		{
			string root;
			// The playlist name ends in U+1F3B5, which UTF-16 stores as a surrogate pair.
			ITargetDevice dev = DatabaseTests.SyncedDevice(out root, "P\U0001F3B5");
			using (IUSBDatabase2 usb = DatabaseObjectBuilder.OpenUSBDatabase(dev, false))
			{
				Assert.True(new DAPTransferor().Run(usb, dev, delegate(int n, int total) { return true; }, new Version(1, 2, 3, 4)));
			}
			// The whole file is decoded as UTF-16, so finding the name followed by a NUL shows
			// both code units were written in order and terminated.
			string data = Encoding.Unicode.GetString(File.ReadAllBytes(Path.Combine(root, "zalnodor.dap", "zalnodor.dap")));
			Assert.Contains("P\U0001F3B5\0", data);
		}
	}
}
