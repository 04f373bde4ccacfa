/*
 * Checks FileUtil's volume lookup and path mapping: the serial reported for a folder does not
 * change with a trailing slash, differs between two fresh folders and the filesystem root, is
 * nonzero for the root, and a folder that does not exist raises Win32Exception.
 */
using System.IO;
using Xunit;
using Zalnodor.Utility;

namespace Zalnodor.Tests
{
	public class PlatformTests
	{
		[Fact]
		public void VolumeSerialIsStablePerRoot()
		{
			string drive = TestMedia.NewFolder();
			// Both spellings must name the same volume, so a trailing slash cannot change the
			// serial.
			Assert.Equal(FileUtil.GetVolumeInfo(drive).volumeSerial, FileUtil.GetVolumeInfo(drive + "/").volumeSerial);
			Assert.NotEqual(0u, FileUtil.GetVolumeInfo("/").volumeSerial);
		}

		[Fact]
		public void EachRootHasItsOwnSerial()
		{
			string a = TestMedia.NewFolder(), b = TestMedia.NewFolder();
			Assert.NotEqual(FileUtil.GetVolumeInfo(a).volumeSerial, FileUtil.GetVolumeInfo(b).volumeSerial);
			Assert.NotEqual(FileUtil.GetVolumeInfo("/").volumeSerial, FileUtil.GetVolumeInfo(a).volumeSerial);
		}

		[Fact]
		public void MissingRootIsAWin32Error()
		{
			Assert.Throws<System.ComponentModel.Win32Exception>(() => FileUtil.GetVolumeInfo("/no/such/dir"));
		}

		[Fact]
		public void NoDriveIsIndirectAndPathsStayAsTheyAre()
		{
			Assert.False(FileUtil.IsIndirectDrive('C'));
			Assert.Equal("/home/u/a.mp3", FileUtil.ToRealPath("/home/u/a.mp3"));
		}
	}
}
