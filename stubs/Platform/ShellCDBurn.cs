// Stands in for the Windows shell's CD burning object (CLSID fbeb8a05-beee-4442-804e-409d6c4515e9,
// interface ICDBurn), compiled into Zalnodor.Utility where CDBurn looks for it.
// A recorder is always present; "burning" writes the staging area (CSIDL_CDBURN_AREA) onto a fresh
// "disc": the folder "CD-R Disc" beside the staging folder, i.e. $XDG_DATA_HOME (or ~/.local/share)/CD-R Disc.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalnodor.Utility
{
	[Guid( "fbeb8a05-beee-4442-804e-409d6c4515e9" )]
	internal class ShellCDBurn : ICDBurn
	{
		[DllImport( "shfolder.dll", EntryPoint = "SHGetFolderPath", CharSet = CharSet.Auto )]
		private static extern int SHGetFolderPath( IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwFlags, StringBuilder lpszPath );

		public bool HasRecordableDrive
		{
			get { return true; }
		}

		public void Burn( IntPtr hwnd )
		{
			StringBuilder staging = new StringBuilder( 260 );
			SHGetFolderPath( IntPtr.Zero, 59, IntPtr.Zero, 0, staging );
			DirectoryInfo disc = new DirectoryInfo( DiscFolderPath( staging.ToString() ) );
			if ( disc.Exists )
				disc.Delete( true );
			copy( new DirectoryInfo( staging.ToString() ), disc );
		}

		/// <summary>
		/// The folder that stands in for the disc in the recorder.
		/// </summary>
		internal static string DiscFolderPath( string stagingFolder )
		{
			return Path.Combine( Path.GetDirectoryName( stagingFolder.TrimEnd( '/' ) ), "CD-R Disc" );
		}

		private static void copy( DirectoryInfo src, DirectoryInfo dest )
		{
			dest.Create();
			foreach ( FileInfo file in src.GetFiles() )
				file.CopyTo( Path.Combine( dest.FullName, file.Name ), true );
			foreach ( DirectoryInfo dir in src.GetDirectories() )
				copy( dir, new DirectoryInfo( Path.Combine( dest.FullName, dir.Name ) ) );
		}
	}
}
