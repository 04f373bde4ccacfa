/*
 * Tests StreamUtility's in-place insert and delete on a MemoryStream, LimitedStream's cut-off at
 * posEnd, and CDBurn copying its staging folder into a disc folder under XDG_DATA_HOME. Bytes(n)
 * fills a stream with 0 to n-1, so each byte still shows the offset it started at.
 */
using System.IO;
using Xunit;
using Zalnodor.Utility;

namespace Zalnodor.Tests
{
	public class UtilityTests
	{
		private static MemoryStream Bytes(int n)
		{
			var ms = new MemoryStream();
			for (int i = 0; i < n; i++)
				ms.WriteByte((byte)i);
			return ms;
		}

		[Fact]
		public void InsertOpensAGapAndMovesTheTail()
		{
			var ms = Bytes(100);
			// A 10-byte gap at offset 40 moves byte 40 to 50 and byte 99 to 109; the gap's
			// contents are not checked.
			StreamUtility.Insert(ms, 40, 10);
			byte[] b = ms.ToArray();
			Assert.Equal(110, b.Length);
			Assert.Equal(39, b[39]);
			Assert.Equal(40, b[50]);
			Assert.Equal(99, b[109]);
		}

		[Fact]
		public void DeleteRemovesTheBlock()
		{
			var ms = Bytes(100);
			// Removing bytes 40 to 49 pulls byte 50 back to offset 40.
			StreamUtility.Delete(ms, 40, 10);
			byte[] b = ms.ToArray();
			Assert.Equal(90, b.Length);
			Assert.Equal(39, b[39]);
			Assert.Equal(50, b[40]);
			Assert.Equal(99, b[89]);
		}

		[Fact]
		public void LimitedStreamStopsAtItsEnd()
		{
			var ms = Bytes(100);
			ms.Position = 90;
			// Reading from 90 with posEnd 95 yields only bytes 90 to 94, then end of stream.
			var ls = new LimitedStream(ms) { posEnd = 95 };
			var buf = new byte[4096];
			Assert.Equal(5, ls.Read(buf, 0, buf.Length));
			Assert.Equal(94, buf[4]);
			Assert.Equal(-1, ls.ReadByte());
		}

		[Fact]
		public void CDBurnWritesTheStagingAreaOntoTheDisc()
		{
			string root = TestMedia.NewFolder();
			string saved = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			// The variable is restored in finally, so later tests see the original value even if
			// an assertion fails.
			System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
			try
			{
				var burn = new CDBurn();
				Assert.True(burn.HasRecordableDrive);
				Assert.StartsWith(root, burn.BurnFolderPath);
				Directory.CreateDirectory(Path.Combine(burn.BurnFolderPath, "MyMusic"));
				File.WriteAllText(Path.Combine(burn.BurnFolderPath, "MyMusic", "a.mp3"), "x");
				burn.Burn(System.IntPtr.Zero);
				Assert.True(File.Exists(Path.Combine(root, "CD-R Disc", "MyMusic", "a.mp3")));
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", saved);
			}
		}
	}
}
