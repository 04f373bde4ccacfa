/*
 * Describes a sync target: its ID, kind, root folder, capacity, icon, file-type mask and picture
 * setting. Two factory methods build the USB or CD-R subclass and fill the common properties; the
 * rest are plain field wrappers. The folder properties build fresh ManagedFilePath objects from
 * the root on every read, and Clone copies the fields into a new base-class instance.
 */
using System;
using Zalnodor.Utility;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class StandardTargetDevice : ITargetDevice, ICloneable
	{
		protected uint _TragetID;
		protected TargetKind _TargetKind;
		protected uint _TargetSize;
		protected FileMask _FileMask;
		protected bool _IsTransferPicture;
		/// <summary>
		/// These defaults keep TargetFolder and Icon non-null on a new device, so the folder
		/// properties can be read at once; the default Icon has null Bytes.
		/// </summary>
		protected IManagedFilePath _TargetFolder = new ManagedFilePath();
		protected IPictureContents _Icon = new PictureContents();
		protected string _TargetName = "";
		protected string _TargetPlayer = "";
		protected string _ExtendProperty = "";

		/// <summary>
		/// The ID is the root's VolumeSerial, which ManagedFilePath sets only for "&lt;#hex&gt;..."
		/// paths, so a local or UNC root gives ID 0. IsTransferPicture stays false and
		/// ExtendProperty "", and a null rootDir throws NullReferenceException.
		/// </summary>
		public static ITargetDevice CreateUSBDevice(string name, IManagedFilePath rootDir, uint size, IPictureContents icon, FileMask mask)
		{
			StandardTargetDevice std = new StandardUSBDevice();
			std.TargetName = name;
			std.TargetKind = TargetKind.PortableDevide;
			std.TargetFolder = rootDir;
			std.TargetID = rootDir.VolumeSerial;
			std.FileMask = mask;
			std.TargetSize = size;
			std.TargetPlayer = "";
			std.Icon = icon;

			return std;
		}

		/// <summary>
		/// Same as the USB factory except that the ID comes from FileUtil.GenVolumeSerial instead
		/// of the root path; the kind is the same PortableDevide value.
		/// </summary>
		public static ITargetDevice CreateCDRDevice(string name, IManagedFilePath rootDir, uint size, IPictureContents icon, FileMask mask)
		{
			StandardTargetDevice std = new StandardCDRDevice();
			std.TargetName = name;
			std.TargetKind = TargetKind.PortableDevide;
			std.TargetFolder = rootDir;
			std.TargetID = FileUtil.GenVolumeSerial();
			std.FileMask = mask;
			std.TargetSize = size;
			std.TargetPlayer = "";
			std.Icon = icon;

			return std;
		}

		public StandardTargetDevice()
		{
		}

		public uint TargetID
		{
			get { return this._TragetID; }
			set { this._TragetID = value; }
		}

		public TargetKind TargetKind
		{
			get { return this._TargetKind; }
			set { this._TargetKind = value; }
		}

		public IManagedFilePath TargetFolder
		{
			get { return this._TargetFolder; }
			set { this._TargetFolder = value; }
		}

		public IPictureContents Icon
		{
			get { return this._Icon; }
			set { this._Icon = value; }
		}

		public string TargetName
		{
			get { return this._TargetName; }
			set { this._TargetName = value; }
		}

		public uint TargetSize
		{
			get { return this._TargetSize; }
			set { this._TargetSize = value; }
		}

		public string TargetPlayer
		{
			get { return this._TargetPlayer; }
			set { this._TargetPlayer = value; }
		}

		public FileMask FileMask
		{
			get { return this._FileMask; }
			set { this._FileMask = value; }
		}

		public bool IsTransferPicture
		{
			get { return this._IsTransferPicture; }
			set { this._IsTransferPicture = value; }
		}

		/// <summary>
		/// The base version returns the stored bytes unchanged and throws on a null pict; being
		/// virtual, a subclass can replace it.
		/// </summary>
		public virtual byte[] ConvertPicture(IPictureContents pict)
		{
			return pict.Bytes;
		}

		public string ExtendProperty
		{
			get { return this._ExtendProperty; }
			set { _ExtendProperty = value; }
		}

		#region IStandardDevice

		public IManagedFilePath DatabaseFile
		{
			get
			{
				// Paths are built by plain concatenation, so TargetFolder.ManagedPath must already
				// end with a separator: a root of "X/" yields "X/zalnodor.dap/musiclib.db". A new
				// object is built on each call, so it always follows the current root.
				return new ManagedFilePath(this.TargetFolder.ManagedPath + @"zalnodor.dap/musiclib.db");
			}
		}

		public IManagedFilePath SongFolder
		{
			get
			{
				// Example: a root of "<#1A2B>/" gives "<#1A2B>/MyMusic"; the result is parsed
				// again, so it keeps the root's Removable kind and its serial 6699.
				return new ManagedFilePath(this.TargetFolder.ManagedPath + @"MyMusic");
			}
		}

		public IManagedFilePath SystemFolder
		{
			get
			{
				// Parent folder of DatabaseFile, built by the same concatenation.
				return new ManagedFilePath(this.TargetFolder.ManagedPath + @"zalnodor.dap");
			}
		}

		public object Clone()
		{
			// Always builds a plain StandardTargetDevice, even when the source is a
			// StandardUSBDevice or StandardCDRDevice, so a type check on the clone sees only the
			// base class. TargetFolder and Icon are shared with the source rather than copied.
			StandardTargetDevice retValue = new StandardTargetDevice();
			retValue._TragetID = _TragetID;
			retValue._TargetKind = _TargetKind;
			retValue._TargetFolder = _TargetFolder;
			retValue._Icon = _Icon;
			retValue._TargetName = _TargetName;
			retValue._TargetSize = _TargetSize;
			retValue._TargetPlayer = _TargetPlayer;
			retValue._FileMask = _FileMask;
			retValue._IsTransferPicture = _IsTransferPicture;
			retValue._ExtendProperty = _ExtendProperty;
			return retValue;

		}

		#endregion
	}
}
