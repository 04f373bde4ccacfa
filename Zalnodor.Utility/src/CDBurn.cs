using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

namespace Zalnodor.Utility
{
	/// <summary>
	/// Perform a CD Build using Microsoft XP builtin shell function
	/// </summary>
	public class CDBurn
	{
		#region Private Constanes

		private const int CSIDL_CDBURN_AREA = 59;

		#endregion

		#region Private Members
		/// <summary>
		/// Checked for null before each use, so HasRecordableDrive reports false and Burn does
		/// nothing while it is unset.
		/// </summary>
		private ICDBurn _burn;
		#endregion

		#region GetFolderPath Imports
		[DllImport( "shfolder.dll", EntryPoint = "SHGetFolderPath", CharSet = CharSet.Auto )]
		private static extern int SHGetFolderPath( IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwFlags, StringBuilder lpszPath );
		#endregion

		#region consturctors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <exception cref="System.Security::Permissions::FileIOPermissionAccess.PathDiscovery">Failed to discover CD-R drive data area</exception>
		public CDBurn()
		{
			// The folder path is read before the COM object is created, so a failed permission
			// demand stops the constructor before any activation.
			_sBurnDir = GetFolderPath( CSIDL_CDBURN_AREA );
			// An unregistered class makes Activator.CreateInstance throw a COMException, so the
			// constructor fails rather than leaving _burn null.
			_burn = CreateInstance<ICDBurn>( "fbeb8a05-beee-4442-804e-409d6c4515e9" );
		}
		#endregion

		#region Members

		/// <summary>
		/// Return True if it has recordable drive
		/// </summary>
		/// <exception cref="None">No Exception</exception>
		public bool HasRecordableDrive
		{
			get { return _burn != null ? _burn.HasRecordableDrive : false; }
		}

		/// <summary>
		/// Path of Burn Foler Full path
		/// </summary>
		/// <exception cref="None">No Exception</exception>
		public string BurnFolderPath
		{
			get { return _sBurnDir; }
		}

		/// <summary>
		/// Prompt UI of "Write these files to Compact Disc"
		/// </summary>
		/// <param name="hwnd">Parent window handle</param>
		/// <exception cref="None">No Exception</exception>
		public void Burn( IntPtr hwnd )
		{
			if ( _burn != null )
				_burn.Burn( hwnd );
		}
		#endregion

		#region private functions

		private string _sBurnDir = "";

		///<summary>
		///CD Burn Folder path
		///</summary>
		/// <param name="id">Corresponding Shell API id</param>
		///<exception cref="FileIOPermissionAccess.PathDiscovery">Unable to access CD Burn  part of a personnal directory</exception>
		private string GetFolderPath( int id )
		{
			// 260 is MAX_PATH, the buffer size SHGetFolderPath requires.
			StringBuilder sPath = new StringBuilder( 260 );

			// No owner window, no token and flag 0 ask for the current user's current folder path.
			SHGetFolderPath( IntPtr.Zero, id, IntPtr.Zero, 0, sPath );

			string sFolderPath = sPath.ToString();
			// Throws a SecurityException when the caller lacks path-discovery rights for the
			// returned folder.
			new FileIOPermission( FileIOPermissionAccess.PathDiscovery, sFolderPath ).Demand(); //for FxCop

			return sFolderPath;
		}

		///<summary>
		/// Path of System Folder
		///</summary>
		/// <param name="id">Corresponding Shell API id</param>
		///<exception cref="FileIOPermissionAccess.PathDiscovery">Unable to access personnal directory</exception>
		private string GetFolderPath( Environment.SpecialFolder id )
		{
			string sFolderPath = Environment.GetFolderPath( id );

			return sFolderPath;
		}

		// create CLSID known instance with interface Name
		// (a class of this assembly that carries the CLSID, the stand-in, comes first: on Mono activating by CLSID aborts the process)
		private Interface CreateInstance<Interface>( string sClsID )
		{
			Guid guidCLSID = new Guid( sClsID );
			Type clsid = Array.Find( typeof( CDBurn ).Assembly.GetTypes(), t => t.IsClass && t.GUID == guidCLSID ) ?? Type.GetTypeFromCLSID( guidCLSID );
			object instance = Activator.CreateInstance( clsid );
			return (Interface)instance;
		}
		#endregion
	}
}
