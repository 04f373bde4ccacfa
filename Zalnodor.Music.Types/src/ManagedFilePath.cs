/*
 * Parses a stored path string into its kind, its computer name or removable-volume serial, and a
 * case-insensitive hash ID. Everything is derived inside the ManagedPath setter, so each
 * assignment resets and recomputes all derived fields and the getters only read them back. Three
 * forms are told apart: "<//name>rest" as Local, "<#hex>rest" as Removable, and anything else as
 * UNC.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Globalization;

namespace Zalnodor.Music.Types
{
	[Serializable]
	public class ManagedFilePath : IManagedFilePath
	{
		public ManagedFilePath()
		{
		}

		/// <summary>
		/// Trims before parsing, so a null argument throws; the default constructor leaves the path
		/// empty with kind Empty.
		/// </summary>
		public ManagedFilePath(string managedPath)
		{
			ManagedPath = managedPath.Trim();
		}

		private ManagedPathKind _kind;
		private uint _volumeSerial;
		private string _managedPath = "";
		private string _uniqueID = "";
		private string _conputerName = "";

		public string ManagedPath
		{
			get { return _managedPath; }
			set
			{
				// Every derived field is reset first, so a null or empty path ends with kind
				// Empty, serial 0 and an empty ID and computer name.
				_managedPath = value;
				_kind = ManagedPathKind.Empty;
				_volumeSerial = 0;
				_conputerName = "";
				_uniqueID = "";

				if (_managedPath == null || _managedPath == "")
				{
					return;
				}

				// The ID is computed before parsing, so even a path the pattern does not match
				// gets one.
				_uniqueID = genUniqueID(_managedPath);

				Regex r = new Regex("^<(//|#)([^>]+)>(.*)$");
				Match m = r.Match(_managedPath);

				// Example: "//server/share/a.mp3" fails the pattern; the next '/' from index 2 is
				// at 8, giving computer name "server". With no further slash, everything after the
				// first two characters is taken; a path of two characters or fewer leaves the name
				// empty.
				if (!m.Success)
				{
					//	ローカルドライブでないクライアントから指定された場合
					_kind = ManagedPathKind.UNC;
					int pos = _managedPath.Length > 2 ? _managedPath.IndexOf('/', 2) : -1;
					if (pos >= 2)
						_conputerName = _managedPath.Substring(2, pos - 2);
					else if (_managedPath.Length > 2)
						_conputerName = _managedPath.Substring(2);
					return;
				}

				// Example: "<//HOST>Music/a.mp3" gives kind Local and computer name "HOST"; the
				// serial stays 0.
				if (m.Groups[1].Value == "//")
				{
					_kind = ManagedPathKind.Local;
					_conputerName = m.Groups[2].Value;
					return;
				}
				if (m.Groups[1].Value == "#")
				{
					_kind = ManagedPathKind.Removable;
					// Example: "<#1A2B>x" gives serial 0x1A2B, that is 6699. Non-hex text in the
					// brackets throws FormatException and more than eight hex digits throw
					// OverflowException, in both cases after the ID has already been set.
					_volumeSerial = uint.Parse(m.Groups[2].Value, NumberStyles.HexNumber);
					return;
				}

				_kind = ManagedPathKind.Unknown;
			}
		}

		public ManagedPathKind ManagedPathKind
		{
			get { return _kind; }
		}

		public string UniqueID
		{
			get { return _uniqueID; }
		}

		public uint VolumeSerial
		{
			get { return _volumeSerial; }
		}

		public string ComputerName
		{
			get { return _conputerName; }
		}

		/// <summary>
		/// Trims and lower-cases the path, hashes its UTF-16 bytes with MD5 and formats the 16-byte
		/// digest as a lower-case GUID string, so paths differing only in case or outer spaces
		/// share an ID; null or blank input gives "".
		/// </summary>
		protected static string genUniqueID(string managedPath)
		{
			if (managedPath == null)
				managedPath = "";
			else
				managedPath = managedPath.Trim();

			if (managedPath == "")
				return "";

			string t = managedPath.ToLower();
			byte[] b = Encoding.Unicode.GetBytes(t);
			MD5 md5 = new MD5CryptoServiceProvider();
			Guid g = new Guid(md5.ComputeHash(b));
			return g.ToString().ToLower();
		}

		public override string ToString()
		{
			return ManagedPath;
		}
	}
}
