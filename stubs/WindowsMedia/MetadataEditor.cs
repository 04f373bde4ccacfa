// Stand-in for the Windows Media Format SDK's metadata editor (IWMMetadataEditor + IWMHeaderInfo3). The file's
// real tags are read and written through TagLibSharp: the ASF header of a .wma, the ID3 tag of an .mp3, shown
// under the SDK's attribute names (Title, Author, WM/AlbumTitle, ...) with the SDK's data types; Duration and
// Bitrate are measured by ffprobe, IsVBR and Is_Protected read from the stream headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Yeti.WMFSdk
{
	internal class MetadataEditor : IWMMetadataEditor, IWMHeaderInfo3
	{
		/// <summary>The SDK's "attribute not found" error.</summary>
		internal const int ASF_E_NOTFOUND = unchecked((int)0xC00D07F0);
		private const int NS_E_INVALID_REQUEST = unchecked((int)0xC00D002B);

		/// <summary>An attribute of the file; Value is uint, ulong, ushort, bool, string, Guid, byte[] or Picture.</summary>
		private class Attr
		{
			public string Name;
			public WMT_ATTR_DATATYPE Type;
			public object Value;

			public Attr(string name, WMT_ATTR_DATATYPE type, object value)
			{
				Name = name; Type = type; Value = value;
			}
		}

		/// <summary>WM/Picture content (WM_PICTURE).</summary>
		private class Picture
		{
			public string Mime;
			public byte Type;
			public string Description;
			public byte[] Data;
		}

		/// <summary>Attributes computed from the stream, not stored as tags.</summary>
		private static readonly string[] ReadOnlyNames = { "Duration", "Bitrate", "IsVBR", "Is_Protected" };
		/// <summary>The ASF Content Description object's fields; all other ASF attributes are descriptors.</summary>
		private static readonly string[] ContentDescriptionNames = { "Title", "Author", "Copyright", "Description", "Rating" };

		private TagLib.File _file;
		private List<Attr> _attrs;
		private HashSet<string> _changed;

		public void Open(string pwszFilename)
		{
			if (_file != null)
				throw new COMException("Already open", NS_E_INVALID_REQUEST);
			// As on Windows, a backslash in the name separates folders.
			pwszFilename = pwszFilename.Replace('\\', Path.DirectorySeparatorChar);
			_file = TagLib.File.Create(pwszFilename);
			_attrs = new List<Attr>();
			_changed = new HashSet<string>();
			ReadStreamAttributes(pwszFilename);
			if (_file is TagLib.Asf.File)
				ReadAsf((TagLib.Asf.Tag)_file.GetTag(TagLib.TagTypes.Asf, true));
			else
				ReadGeneric(_file.Tag);
		}

		/// <summary>Closes the file without saving.</summary>
		public void Close()
		{
			if (_file != null)
			{
				_file.Dispose();
				_file = null;
			}
		}

		/// <summary>Saves the changed attributes into the file and closes it.</summary>
		public void Flush()
		{
			CheckOpen();
			if (_changed.Count > 0)
			{
				if (_file is TagLib.Asf.File)
					WriteAsf((TagLib.Asf.Tag)_file.GetTag(TagLib.TagTypes.Asf, true));
				else
					WriteGeneric();
				_file.Save();
			}
			Close();
		}

		#region reading the file

		/// <summary>Duration (100 ns units) and bitrate as ffprobe measures the stream; IsVBR from an MP3's Xing/VBRI header.</summary>
		private void ReadStreamAttributes(string path)
		{
			double seconds;
			int rate, channels, bitrate;
			FFmpeg.Probe(path, out seconds, out rate, out channels, out bitrate);
			_attrs.Add(new Attr("Duration", WMT_ATTR_DATATYPE.WMT_TYPE_QWORD, (ulong)Math.Round(seconds * TimeSpan.TicksPerSecond)));
			_attrs.Add(new Attr("Bitrate", WMT_ATTR_DATATYPE.WMT_TYPE_DWORD, (uint)bitrate));
			bool vbr = false;
			foreach (TagLib.ICodec codec in _file.Properties.Codecs)
			{
				if (codec is TagLib.Mpeg.AudioHeader)
				{
					TagLib.Mpeg.AudioHeader header = (TagLib.Mpeg.AudioHeader)codec;
					vbr = header.XingHeader.Present || header.VBRIHeader.Present;
				}
			}
			_attrs.Add(new Attr("IsVBR", WMT_ATTR_DATATYPE.WMT_TYPE_BOOL, vbr));
			_attrs.Add(new Attr("Is_Protected", WMT_ATTR_DATATYPE.WMT_TYPE_BOOL, IsProtected()));
		}

		/// <summary>An ASF file is protected when its header holds a Content Encryption object.</summary>
		private bool IsProtected()
		{
			TagLib.Asf.File asf = _file as TagLib.Asf.File;
			if (asf == null)
				return false;
			Guid contentEncryption = new Guid("2211B3FB-BD23-11D2-B4B7-00A0C955FC6E");
			Guid extendedContentEncryption = new Guid("298AE614-2622-4C17-B935-DAE07EE9289C");
			asf.Mode = TagLib.File.AccessMode.Read;
			asf.Seek(0);
			TagLib.Asf.HeaderObject header = new TagLib.Asf.HeaderObject(asf, 0);
			return header.Children.Any(o => o.Guid == contentEncryption || o.Guid == extendedContentEncryption);
		}

		private void ReadAsf(TagLib.Asf.Tag tag)
		{
			TagLib.Asf.ContentDescriptionObject cd = tag.ContentDescriptionObject;
			string[] values = { cd.Title, cd.Author, cd.Copyright, cd.Description, cd.Rating };
			for (int i = 0; i < ContentDescriptionNames.Length; i++)
			{
				if (!string.IsNullOrEmpty(values[i]))
					_attrs.Add(new Attr(ContentDescriptionNames[i], WMT_ATTR_DATATYPE.WMT_TYPE_STRING, values[i]));
			}
			foreach (TagLib.Asf.ContentDescriptor d in tag.ExtendedContentDescriptionObject)
			{
				switch (d.Type)
				{
					case TagLib.Asf.DataType.Unicode:
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_STRING, d.ToString()));
						break;
					case TagLib.Asf.DataType.DWord:
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_DWORD, d.ToDWord()));
						break;
					case TagLib.Asf.DataType.QWord:
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_QWORD, d.ToQWord()));
						break;
					case TagLib.Asf.DataType.Word:
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_WORD, d.ToWord()));
						break;
					case TagLib.Asf.DataType.Bool:
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_BOOL, d.ToBool()));
						break;
					case TagLib.Asf.DataType.Guid:
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_GUID, new Guid(d.ToByteVector().Data)));
						break;
					default:
						byte[] bytes = d.ToByteVector().Data;
						object value = d.Name == "WM/Picture" ? (object)ParseAsfPicture(bytes) : bytes;
						_attrs.Add(new Attr(d.Name, WMT_ATTR_DATATYPE.WMT_TYPE_BINARY, value));
						break;
				}
			}
		}

		/// <summary>The stored WM/Picture: type byte, data length, MIME type and description (UTF-16, zero-ended), data.</summary>
		private static Picture ParseAsfPicture(byte[] b)
		{
			Picture p = new Picture();
			p.Type = b[0];
			int len = BitConverter.ToInt32(b, 1);
			int pos = 5;
			p.Mime = ReadZString(b, ref pos);
			p.Description = ReadZString(b, ref pos);
			p.Data = new byte[len];
			Buffer.BlockCopy(b, pos, p.Data, 0, len);
			return p;
		}

		private static string ReadZString(byte[] b, ref int pos)
		{
			int start = pos;
			while (b[pos] != 0 || b[pos + 1] != 0)
				pos += 2;
			string s = Encoding.Unicode.GetString(b, start, pos - start);
			pos += 2;
			return s;
		}

		private void AddString(string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
				_attrs.Add(new Attr(name, WMT_ATTR_DATATYPE.WMT_TYPE_STRING, value));
		}

		/// <summary>ID3 (and other) tags under the names the SDK gives them.</summary>
		private void ReadGeneric(TagLib.Tag tag)
		{
			AddString("Title", tag.Title);
			AddString("Author", tag.JoinedPerformers);
			AddString("WM/AlbumArtist", tag.JoinedAlbumArtists);
			AddString("WM/AlbumTitle", tag.Album);
			AddString("WM/Genre", tag.JoinedGenres);
			if (tag.Track != 0)
				_attrs.Add(new Attr("WM/TrackNumber", WMT_ATTR_DATATYPE.WMT_TYPE_DWORD, tag.Track));
			if (tag.Year != 0)
				AddString("WM/Year", tag.Year.ToString());
			AddString("WM/Composer", tag.JoinedComposers);
			AddString("WM/Conductor", tag.Conductor);
			AddString("Description", tag.Comment);
			AddString("WM/Publisher", tag.Publisher);
			TagLib.Id3v2.Tag id3 = _file.GetTag(TagLib.TagTypes.Id3v2) as TagLib.Id3v2.Tag;
			if (id3 != null)
				AddString("WM/Writer", id3.GetTextAsString("TEXT"));
			foreach (TagLib.IPicture pic in tag.Pictures)
			{
				Picture p = new Picture();
				p.Mime = pic.MimeType;
				p.Type = (byte)pic.Type;
				p.Description = pic.Description;
				p.Data = pic.Data.Data;
				_attrs.Add(new Attr("WM/Picture", WMT_ATTR_DATATYPE.WMT_TYPE_BINARY, p));
			}
		}

		#endregion

		#region writing the file

		private void WriteAsf(TagLib.Asf.Tag tag)
		{
			TagLib.Asf.ContentDescriptionObject cd = tag.ContentDescriptionObject;
			foreach (string name in _changed)
			{
				List<Attr> values = _attrs.Where(a => a.Name == name).ToList();
				string text = values.Count > 0 ? Convert.ToString(values[0].Value) : string.Empty;
				switch (name)
				{
					case "Title": cd.Title = text; continue;
					case "Author": cd.Author = text; continue;
					case "Copyright": cd.Copyright = text; continue;
					case "Description": cd.Description = text; continue;
					case "Rating": cd.Rating = text; continue;
				}
				List<TagLib.Asf.ContentDescriptor> list = new List<TagLib.Asf.ContentDescriptor>();
				foreach (Attr a in values)
				{
					switch (a.Type)
					{
						case WMT_ATTR_DATATYPE.WMT_TYPE_STRING: list.Add(new TagLib.Asf.ContentDescriptor(name, (string)a.Value)); break;
						case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD: list.Add(new TagLib.Asf.ContentDescriptor(name, (uint)a.Value)); break;
						case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD: list.Add(new TagLib.Asf.ContentDescriptor(name, (ulong)a.Value)); break;
						case WMT_ATTR_DATATYPE.WMT_TYPE_WORD: list.Add(new TagLib.Asf.ContentDescriptor(name, (ushort)a.Value)); break;
						case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL: list.Add(new TagLib.Asf.ContentDescriptor(name, (bool)a.Value)); break;
						case WMT_ATTR_DATATYPE.WMT_TYPE_BINARY:
							if (a.Value is byte[])
								list.Add(new TagLib.Asf.ContentDescriptor(name, new TagLib.ByteVector((byte[])a.Value)));
							break;
					}
				}
				tag.ExtendedContentDescriptionObject.SetDescriptors(name, list.ToArray());
			}
		}

		private void WriteGeneric()
		{
			if (_file is TagLib.Mpeg.AudioFile)
				_file.GetTag(TagLib.TagTypes.Id3v2, true);
			TagLib.Tag tag = _file.Tag;
			foreach (string name in _changed)
			{
				Attr a = _attrs.FirstOrDefault(x => x.Name == name);
				string text = a == null ? null : Convert.ToString(a.Value);
				string[] list = string.IsNullOrEmpty(text) ? new string[0] : new string[] { text };
				uint number;
				switch (name)
				{
					case "Title": tag.Title = text; break;
					case "Author": tag.Performers = list; break;
					case "WM/AlbumArtist": tag.AlbumArtists = list; break;
					case "WM/AlbumTitle": tag.Album = text; break;
					case "WM/Genre": tag.Genres = list; break;
					case "WM/TrackNumber": tag.Track = uint.TryParse(text, out number) ? number : 0; break;
					case "WM/Year": tag.Year = uint.TryParse(text, out number) ? number : 0; break;
					case "WM/Composer": tag.Composers = list; break;
					case "WM/Conductor": tag.Conductor = text; break;
					case "Description": tag.Comment = text; break;
					case "WM/Publisher": tag.Publisher = text; break;
					case "WM/Writer":
						TagLib.Id3v2.Tag id3 = _file.GetTag(TagLib.TagTypes.Id3v2) as TagLib.Id3v2.Tag;
						if (id3 != null)
							id3.SetTextFrame("TEXT", list);
						break;
				}
			}
		}

		#endregion

		#region IWMHeaderInfo3

		private void CheckOpen()
		{
			if (_file == null)
				throw new COMException("No file open", NS_E_INVALID_REQUEST);
		}

		/// <summary>Byte length of the value as the SDK hands it over.</summary>
		private static int ByteLength(Attr a)
		{
			switch (a.Type)
			{
				case WMT_ATTR_DATATYPE.WMT_TYPE_STRING: return (((string)a.Value).Length + 1) * 2;
				case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD:
				case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL: return 4;
				case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD: return 8;
				case WMT_ATTR_DATATYPE.WMT_TYPE_WORD: return 2;
				case WMT_ATTR_DATATYPE.WMT_TYPE_GUID: return 16;
				default:
					Picture p = a.Value as Picture;
					if (p == null)
						return ((byte[])a.Value).Length;
					return PictureHeaderSize + ((p.Mime ?? "").Length + 1) * 2 + ((p.Description ?? "").Length + 1) * 2 + p.Data.Length;
			}
		}

		/// <summary>
		/// WM_PICTURE as the SDK lays it out in the buffer (packed): MIME pointer, type byte, description pointer,
		/// data length, data pointer; pointers are of the process's size.
		/// </summary>
		private static readonly int PictureHeaderSize = IntPtr.Size + 1 + IntPtr.Size + 4 + IntPtr.Size;

		/// <summary>Writes the value to ptr; a WM_PICTURE's pointers point into the same buffer after the struct.</summary>
		private static void WriteValue(Attr a, IntPtr ptr)
		{
			switch (a.Type)
			{
				case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
					byte[] s = Encoding.Unicode.GetBytes((string)a.Value + "\0");
					Marshal.Copy(s, 0, ptr, s.Length);
					break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD: Marshal.WriteInt32(ptr, (int)(uint)a.Value); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL: Marshal.WriteInt32(ptr, (bool)a.Value ? 1 : 0); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD: Marshal.WriteInt64(ptr, (long)(ulong)a.Value); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_WORD: Marshal.WriteInt16(ptr, (short)(ushort)a.Value); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_GUID:
					byte[] g = ((Guid)a.Value).ToByteArray();
					Marshal.Copy(g, 0, ptr, 16);
					break;
				default:
					Picture p = a.Value as Picture;
					if (p == null)
					{
						byte[] b = (byte[])a.Value;
						Marshal.Copy(b, 0, ptr, b.Length);
						break;
					}
					byte[] mime = Encoding.Unicode.GetBytes((p.Mime ?? "") + "\0");
					byte[] desc = Encoding.Unicode.GetBytes((p.Description ?? "") + "\0");
					long baseAddr = ptr.ToInt64();
					int mimeAt = PictureHeaderSize, descAt = mimeAt + mime.Length, dataAt = descAt + desc.Length;
					int at = 0;
					Marshal.WriteIntPtr(ptr, at, new IntPtr(baseAddr + mimeAt));
					at += IntPtr.Size;
					Marshal.WriteByte(ptr, at, p.Type);
					at += 1;
					Marshal.WriteIntPtr(ptr, at, new IntPtr(baseAddr + descAt));
					at += IntPtr.Size;
					Marshal.WriteInt32(ptr, at, p.Data.Length);
					at += 4;
					Marshal.WriteIntPtr(ptr, at, new IntPtr(baseAddr + dataAt));
					Marshal.Copy(mime, 0, new IntPtr(baseAddr + mimeAt), mime.Length);
					Marshal.Copy(desc, 0, new IntPtr(baseAddr + descAt), desc.Length);
					Marshal.Copy(p.Data, 0, new IntPtr(baseAddr + dataAt), p.Data.Length);
					break;
			}
		}

		/// <summary>
		/// The stream number is ignored and pwStreamNum comes back unchanged. Every attribute is
		/// handled as a file-level one, whereas the SDK keeps stream 0 for the file and other
		/// numbers for per-stream attributes.
		/// </summary>
		public void GetAttributeByName(ref ushort pwStreamNum, string pszName, out WMT_ATTR_DATATYPE pType, IntPtr pValue, ref ushort pcbLength)
		{
			CheckOpen();
			Attr a = _attrs.FirstOrDefault(x => x.Name == pszName);
			if (a == null)
				throw new COMException("Attribute not found: " + pszName, ASF_E_NOTFOUND);
			pType = a.Type;
			int len = ByteLength(a);
			if (pValue != IntPtr.Zero)
			{
				if (pcbLength < len)
					throw new COMException("Buffer too small", NS_E_INVALID_REQUEST);
				WriteValue(a, pValue);
			}
			pcbLength = (ushort)len;
		}

		public void GetAttributeCountEx(ushort wStreamNum, out ushort pcAttributes)
		{
			CheckOpen();
			pcAttributes = (ushort)_attrs.Count;
		}

		/// <summary>
		/// The stream number and pwLangIndex are ignored, so every attribute of that name is
		/// listed. The SDK lists only those of the given stream, and of the language pwLangIndex
		/// points to when it is not null.
		/// </summary>
		public void GetAttributeIndices(ushort wStreamNum, string pwszName, IntPtr pwLangIndex, ushort[] pwIndices, ref ushort pwCount)
		{
			CheckOpen();
			List<ushort> found = new List<ushort>();
			for (int i = 0; i < _attrs.Count; i++)
			{
				if (_attrs[i].Name == pwszName)
					found.Add((ushort)i);
			}
			if (pwIndices != null)
			{
				if (pwCount < found.Count)
					throw new COMException("Buffer too small", NS_E_INVALID_REQUEST);
				found.CopyTo(pwIndices);
			}
			pwCount = (ushort)found.Count;
		}

		public void GetAttributeByIndexEx(ushort wStreamNum, ushort wIndex, StringBuilder pwszName, ref ushort pwNameLen,
			out WMT_ATTR_DATATYPE pType, out ushort pwLangIndex, IntPtr pValue, ref uint pdwDataLength)
		{
			CheckOpen();
			Attr a = _attrs[wIndex];
			pType = a.Type;
			// This is always 0 in this stub. The SDK gives the attribute's own language index
			// here.
			pwLangIndex = 0;
			int len = ByteLength(a);
			if (pwszName != null)
			{
				pwszName.Length = 0;
				pwszName.Append(a.Name);
			}
			if (pValue != IntPtr.Zero)
			{
				if (pdwDataLength < len)
					throw new COMException("Buffer too small", NS_E_INVALID_REQUEST);
				WriteValue(a, pValue);
			}
			pwNameLen = (ushort)(a.Name.Length + 1);
			pdwDataLength = (uint)len;
		}

		/// <summary>Sets the first attribute of that name (adding it when absent) from the value at pValue.</summary>
		public void SetAttribute(ushort wStreamNum, string pszName, WMT_ATTR_DATATYPE Type, IntPtr pValue, ushort cbAttribute)
		{
			CheckOpen();
			if (Array.IndexOf(ReadOnlyNames, pszName) >= 0)
				throw new COMException(pszName + " is read-only", NS_E_INVALID_REQUEST);
			object value;
			switch (Type)
			{
				case WMT_ATTR_DATATYPE.WMT_TYPE_STRING: value = Marshal.PtrToStringUni(pValue); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD: value = (uint)Marshal.ReadInt32(pValue); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL: value = Marshal.ReadInt32(pValue) != 0; break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD: value = (ulong)Marshal.ReadInt64(pValue); break;
				case WMT_ATTR_DATATYPE.WMT_TYPE_WORD: value = (ushort)Marshal.ReadInt16(pValue); break;
				default:
					byte[] bytes = new byte[cbAttribute];
					Marshal.Copy(pValue, bytes, 0, cbAttribute);
					value = bytes;
					break;
			}
			Attr a = _attrs.FirstOrDefault(x => x.Name == pszName);
			if (a == null)
				_attrs.Add(new Attr(pszName, Type, value));
			else
			{
				a.Type = Type;
				a.Value = value;
			}
			_changed.Add(pszName);
		}

		public void DeleteAttribute(ushort wStreamNum, ushort wIndex)
		{
			CheckOpen();
			Attr a = _attrs[wIndex];
			if (Array.IndexOf(ReadOnlyNames, a.Name) >= 0)
				throw new COMException(a.Name + " is read-only", NS_E_INVALID_REQUEST);
			_attrs.RemoveAt(wIndex);
			_changed.Add(a.Name);
		}

		#endregion
	}
}
