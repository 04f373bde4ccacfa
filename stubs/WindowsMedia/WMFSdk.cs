// Stand-in for the Windows Media Format SDK as wrapped by the Yeti.WMFSdk library: the factory (WM), the
// metadata editor and header-info interfaces, WMHeaderInfo/WM_Attr, and the profile manager. Tags are read and
// written through TagLibSharp (ASF for .wma, ID3 for .mp3) under the SDK's attribute names; attribute values
// travel in IntPtr buffers as the SDK's IWMHeaderInfo3 passes them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Yeti.WMFSdk
{
	public enum WMT_ATTR_DATATYPE
	{
		WMT_TYPE_DWORD = 0,
		WMT_TYPE_STRING = 1,
		WMT_TYPE_BINARY = 2,
		WMT_TYPE_BOOL = 3,
		WMT_TYPE_QWORD = 4,
		WMT_TYPE_WORD = 5,
		WMT_TYPE_GUID = 6,
		/// <summary>Not an SDK type: what WMHeaderInfo.GetAttribute returns for an absent attribute.</summary>
		NotFound = -1
	}

	public interface IWMMetadataEditor
	{
		void Open(string pwszFilename);
		void Close();
		void Flush();
	}

	public interface IWMHeaderInfo
	{
		/// <summary>With pValue = IntPtr.Zero only the type and byte length are returned.</summary>
		void GetAttributeByName(ref ushort pwStreamNum, string pszName, out WMT_ATTR_DATATYPE pType, IntPtr pValue, ref ushort pcbLength);
	}

	public interface IWMHeaderInfo3 : IWMHeaderInfo
	{
		void GetAttributeCountEx(ushort wStreamNum, out ushort pcAttributes);
		void GetAttributeIndices(ushort wStreamNum, string pwszName, IntPtr pwLangIndex, ushort[] pwIndices, ref ushort pwCount);
		void GetAttributeByIndexEx(ushort wStreamNum, ushort wIndex, StringBuilder pwszName, ref ushort pwNameLen,
			out WMT_ATTR_DATATYPE pType, out ushort pwLangIndex, IntPtr pValue, ref uint pdwDataLength);
		void SetAttribute(ushort wStreamNum, string pszName, WMT_ATTR_DATATYPE Type, IntPtr pValue, ushort cbAttribute);
		void DeleteAttribute(ushort wStreamNum, ushort wIndex);
	}

	public interface IWMProfile
	{
	}

	public interface IWMProfileManager
	{
		void LoadProfileByID(ref Guid guidProfile, out IWMProfile ppProfile);
	}

	[ComImport, Guid("96406BDD-2B2B-11d3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IWMStreamList
	{
		void GetStreams([Out, MarshalAs(UnmanagedType.LPArray)] UInt16[] pwStreamNumArray, [In, Out] ref UInt16 pcStreams);
		void AddStream([In] UInt16 wStreamNum);
		void RemoveStream([In] UInt16 wStreamNum);
	}

	[ComImport, Guid("96406BDC-2B2B-11d3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IWMStreamConfig
	{
	}

	public struct WM_Attr
	{
		private string _name;
		private WMT_ATTR_DATATYPE _type;
		private object _value;

		public WM_Attr(string name, WMT_ATTR_DATATYPE type, object value)
		{
			_name = name;
			_type = type;
			_value = value;
		}

		public WMT_ATTR_DATATYPE DataType { get { return _type; } }

		public object Value { get { return _value; } }
	}

	/// <summary>Reads single attributes by name, turning the SDK's buffer into a typed value.</summary>
	public class WMHeaderInfo
	{
		private IWMHeaderInfo _headerInfo;

		public WMHeaderInfo(IWMHeaderInfo headinfo)
		{
			_headerInfo = headinfo;
		}

		public IWMHeaderInfo HeaderInfo { get { return _headerInfo; } }

		public WM_Attr GetAttribute(string name)
		{
			ushort stream = 0;
			ushort len = 0;
			WMT_ATTR_DATATYPE type;
			try
			{
				_headerInfo.GetAttributeByName(ref stream, name, out type, IntPtr.Zero, ref len);
			}
			catch (COMException e)
			{
				if (e.ErrorCode == MetadataEditor.ASF_E_NOTFOUND)
					return new WM_Attr(name, WMT_ATTR_DATATYPE.NotFound, null);
				throw;
			}
			IntPtr buf = Marshal.AllocHGlobal(Math.Max((int)len, 1));
			try
			{
				_headerInfo.GetAttributeByName(ref stream, name, out type, buf, ref len);
				object value;
				switch (type)
				{
					case WMT_ATTR_DATATYPE.WMT_TYPE_STRING: value = Marshal.PtrToStringUni(buf); break;
					case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD: value = (uint)Marshal.ReadInt32(buf); break;
					case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL: value = Marshal.ReadInt32(buf) != 0; break;
					case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD: value = (ulong)Marshal.ReadInt64(buf); break;
					case WMT_ATTR_DATATYPE.WMT_TYPE_WORD: value = (ushort)Marshal.ReadInt16(buf); break;
					case WMT_ATTR_DATATYPE.WMT_TYPE_GUID: value = (Guid)Marshal.PtrToStructure(buf, typeof(Guid)); break;
					default:
						byte[] bytes = new byte[len];
						Marshal.Copy(buf, bytes, 0, len);
						value = bytes;
						break;
				}
				return new WM_Attr(name, type, value);
			}
			finally
			{
				Marshal.FreeHGlobal(buf);
			}
		}
	}

	/// <summary>The SDK's factory functions.</summary>
	public static class WM
	{
		public static IWMMetadataEditor CreateEditor()
		{
			return new MetadataEditor();
		}

		public static IWMProfileManager CreateProfileManager()
		{
			return new ProfileManager();
		}
	}

	/// <summary>A system profile: an audio bitrate (bits/s) for the WMA encoder.</summary>
	internal class Profile : IWMProfile
	{
		public readonly int Bitrate;

		public Profile(int bitrate)
		{
			Bitrate = bitrate;
		}
	}

	/// <summary>Knows the SDK's system audio profiles by GUID.</summary>
	internal class ProfileManager : IWMProfileManager
	{
		private static readonly Dictionary<Guid, int> _bitrates = new Dictionary<Guid, int>
		{
			{ new Guid("B29CFFC6-F131-41db-B5E8-99D8B0B945F4"), 64000 },   // WMProfile_V70_64Audio
			{ new Guid("A9D4B819-16CC-4a59-9F37-693DBB0302D6"), 96000 },   // WMProfile_V70_96Audio
			{ new Guid("C64CF5DA-DF45-40d3-8027-DE698D68DC66"), 128000 },  // WMProfile_V70_128Audio
			{ new Guid("60907F9F-B352-47e5-B210-0EF1F47E9F9D"), 32000 },   // WMProfile_V80_32StereoAudio
			{ new Guid("5EE06BE5-492B-480a-8A8F-12F373ECF9D4"), 48000 },   // WMProfile_V80_48StereoAudio
			{ new Guid("1FC81930-61F2-436f-9D33-349F2A1C0F10"), 96000 },   // WMProfile_V80_96StereoAudio
			{ new Guid("407B9450-8BDC-4ee5-88B8-6F527BD941F2"), 128000 },  // WMProfile_V80_128StereoAudio
		};

		/// <summary>Error code given for an unknown profile GUID.</summary>
		internal const int E_INVALIDARG = unchecked((int)0x80070057);

		public void LoadProfileByID(ref Guid guidProfile, out IWMProfile ppProfile)
		{
			ppProfile = Load(guidProfile);
		}

		internal static Profile Load(Guid id)
		{
			int bitrate;
			if (!_bitrates.TryGetValue(id, out bitrate))
				throw new COMException("Unknown profile " + id, E_INVALIDARG);
			return new Profile(bitrate);
		}
	}
}
