/*
 * Gets the shell display name of a special folder. SHGetFolderLocation gives the folder's absolute
 * item ID list; SHBindToParent splits it into the parent IShellFolder and the last item;
 * GetDisplayNameOf fills a STRRET that StrRetToBuf copies into a 260-character buffer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Shell Folder ユーティリティ
	/// </summary>
	public class ShellFolderUtility
	{
		/// <summary>
		/// シェルフォルダーの種別
		/// </summary>
		public enum SpecialFolderType
		{
			/// <summary>
			/// マイドキュメント
			/// </summary>
			MyDocument = 5,
			/// <summary>
			/// マイミュージック
			/// </summary>
			MyMusic = 13,
			/// <summary>
			/// マイピクチャ
			/// </summary>
			MyPictures = 39
		}

		/// <summary>
		/// シェルフォルダーの表示名を取得します。
		/// </summary>
		/// <param name="folderType"> シェルフォルダーの種別 </param>
		/// <returns> シェルフォルダーの表示名 </returns>
		public static string GetDisplayNameOfSpecialFolder( SpecialFolderType folderType )
		{
			string displayName = string.Empty;

			IMalloc malloc = null;
			IntPtr pDisplayName = System.IntPtr.Zero, pChild = System.IntPtr.Zero, pFolder = System.IntPtr.Zero;
			IShellFolder sfolder = null;
			StringBuilder displayNameBuf = new StringBuilder( 260 );

			try
			{
				malloc = GetMalloc();

				// The enum value is passed as the shell folder ID, so its numbers must stay the
				// values the shell defines.
				ShellApi.SHGetFolderLocation( IntPtr.Zero, (int)folderType, IntPtr.Zero, 0, out pFolder );

				// pChild points into pFolder's list, so it is not freed separately; freeing
				// pFolder releases it.
				ShellApi.SHBindToParent( pFolder, ShellApi.ShellGuid.IID_IShellFolder, out pDisplayName, ref pChild );

				Type sfoType = GetShellFolderType();
				// The raw parent pointer is wrapped as IShellFolder, found by name through
				// GetShellFolderType.
				object shellFolderObject = Marshal.GetTypedObjectForIUnknown( pDisplayName, sfoType );
				sfolder = (IShellFolder)shellFolderObject;

				ShellApi.STRRET strRet;
				sfolder.GetDisplayNameOf( pChild, 0, out strRet );
				ShellApi.StrRetToBuf( ref strRet, pFolder, displayNameBuf, (uint)displayNameBuf.Capacity );

			}
			catch ( Exception )
			{
				displayName = string.Empty;
			}
			finally
			{
				if ( null != sfolder )
				{
					Marshal.ReleaseComObject( sfolder );
					sfolder = null;
				}

				// The absolute list came from the shell, so it is freed through the shell
				// allocator before the allocator itself is released.
				if ( pFolder != System.IntPtr.Zero )
				{
					malloc.Free( pFolder );
					pFolder = System.IntPtr.Zero;
				}

				if ( null != malloc )
				{
					Marshal.ReleaseComObject( malloc );
					malloc = null;
				}
			}


			// The result is read from the buffer whatever happened, so a failure before
			// StrRetToBuf returns an empty string.
			displayName = displayNameBuf.ToString();
			displayNameBuf = null;

			return displayName;
		}

		private static IMalloc GetMalloc()
		{
			IntPtr pMalloc;
			ShellApi.SHGetMalloc( out pMalloc );
			IMalloc malloc = (IMalloc)Marshal.GetTypedObjectForIUnknown( pMalloc, GetMallocType() );

			return malloc;
		}

		private static Type GetMallocType()
		{
			Type mallocInterface = Type.GetType( "Zalnodor.Utility.IMalloc" );
			return mallocInterface;
		}

		private static Type GetShellFolderType()
		{
			Type shFoldes = Type.GetType( "Zalnodor.Utility.IShellFolder" );
			return shFoldes;
		}
	}
}
