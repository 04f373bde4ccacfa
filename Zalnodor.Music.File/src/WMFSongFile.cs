/*
 * Reads and writes Windows Media file metadata through the Yeti WMF SDK wrappers. readSongInfo
 * first checks that the file exists and fills a SongInfo from file-system data. It then opens a
 * metadata editor and maps header attributes through getLong, getInt, getBool and getString. It
 * decodes the first "WM/Picture" value with GetAttribute3 and getBitmap, and falls back on folder
 * names for an empty album or artist. Unless the file is protected, it finally reads the audio
 * format from a WmaStream. writeSongInfo works through the nested TagEditor, which sets or removes
 * stream-0 attributes and flushes them on Dispose. getBitmap relies on mFirstAttrBase, set by the
 * GetAttribute3 call it makes just before.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

using Yeti.WMFSdk;
using Zalnodor.Music.Types;
using Zalnodor.Utility;

namespace Zalnodor.Music.File
{
	/// <summary>
	/// Windows Media Format (*.wma) ファイル制御クラス
	/// </summary>
	internal class WMFSongFile : ISongFile
	{
		/// <summary>
		/// WMFタグ編集クラス
		/// </summary>
		private class TagEditor : IDisposable
		{
			/// <summary>
			/// Metadata editor owned by this instance; Dispose flushes, closes and releases it.
			/// </summary>
			private IWMMetadataEditor _edit;

			public TagEditor(string path)
			{
				_edit = WM.CreateEditor();

				_edit.Open(path);
			}

			/// <summary>
			/// Yields null when the editor does not implement T.
			/// </summary>
			public void GetEditor<T>(out T rObj) where T : class
			{
				rObj = _edit as T;
			}

			public void SetText(string name, string value)
			{
				IWMHeaderInfo3 header = (IWMHeaderInfo3)_edit;

				// The size is the byte count including the terminating null, so "abc" gives (3 +
				// 1) * 2 = 8.
				IntPtr ptr = Marshal.StringToBSTR(value);
				try
				{
					header.SetAttribute(
						0,
						name,
						WMT_ATTR_DATATYPE.WMT_TYPE_STRING,
						ptr,
						(ushort)((value.Length + 1) * 2));
				}
				finally
				{
					if (ptr != IntPtr.Zero)
					{
						Marshal.FreeBSTR(ptr);
						ptr = IntPtr.Zero;
					}
				}
			}

			public void SetInt(string name, int value)
			{
				WMT_ATTR_DATATYPE type = WMT_ATTR_DATATYPE.WMT_TYPE_DWORD;
				// A DWORD is four bytes, copied into unmanaged memory because SetAttribute takes a
				// pointer.
				ushort size = sizeof(int);

				IWMHeaderInfo3 header = (IWMHeaderInfo3)_edit;
				IntPtr ptr = Marshal.AllocHGlobal(size);
				Marshal.Copy(new int[] { value }, 0, ptr, 1);
				try
				{
					header.SetAttribute(0, name, type, ptr, size);
				}
				finally
				{
					if (ptr != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(ptr);
						ptr = IntPtr.Zero;
					}
				}
			}

			public void RemoveItem(string name)
			{
				IWMHeaderInfo3 header = (IWMHeaderInfo3)_edit;
				// count goes in as the capacity of indices and comes back as the number of
				// matches. Each pass deletes the first match and asks again, because deleting
				// shifts the later indices; the loop ends when no match is left.
				ushort count = 20;
				ushort[] indices = new ushort[count];
				do
				{
					header.GetAttributeIndices(
						0,
						name,
						IntPtr.Zero,
						indices,
						ref count
						);
					if (0 < count)
						header.DeleteAttribute(0, indices[0]);
				} while (0 < count);
			}

			public void Dispose()
			{
				// Flush before Close writes the changes to the file. Release and nulling happen in
				// finally, so a second Dispose does nothing.
				if (_edit != null)
				{
					try
					{
						_edit.Flush();
						_edit.Close();
					}
					finally
					{
						if (Marshal.IsComObject(_edit))
							Marshal.ReleaseComObject(_edit);
						_edit = null;
					}
				}
			}
		}

		private string mFilePath;

		// Address the first matching attribute buffer had while GetAttribute3 read it.
		private long mFirstAttrBase;

		///<summary>コンストラクタ</summary>
		/// <param name="filePath">オーディオファイルパス</param>
		public WMFSongFile(string filePath)
		{
			mFilePath = filePath;
		}

		/// <summary>オーディオファイルパス</summary>
		public string filePath { get { return mFilePath; } }

		#region WMFメタ情報取得処理

		private int getInt(WMHeaderInfo head, string name)
		{
			// Truncates getLong's result by a plain cast.
			return (int)getLong(head, name);
		}

		/// <summary>
		/// Converts by the stored type: WORD and DWORD are unsigned, and QWORD is reinterpreted
		/// from ulong. Strings keep their leading digits, so "07" gives 7 and "abc" gives 0. Any
		/// exception, including an OverflowException from long.Parse, is logged and returns 0.
		/// </summary>
		private long getLong(WMHeaderInfo head, string name)
		{
			try
			{
				WM_Attr sAtt = head.GetAttribute(name);

				switch (sAtt.DataType)
				{
				case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL:
					return ((bool)sAtt.Value) ? 1 : 0;

				case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD:
					return (uint)sAtt.Value;

				case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD:
					return (long)(ulong)sAtt.Value;

				case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
					//数値で始まっているとき、先頭の数値部分のみを返す
					//イレギュラー：「1/3」等
					string s = (string)sAtt.Value;
					StringBuilder sb = new StringBuilder();
					foreach (char c in s.ToCharArray())
					{
						if (!char.IsDigit(c))
							break;
						sb.Append(c);
					}
					if (sb.Length < 1)
						return 0;
					return long.Parse(sb.ToString());

				case WMT_ATTR_DATATYPE.WMT_TYPE_WORD:
					return (ushort)sAtt.Value;

				case WMT_ATTR_DATATYPE.NotFound:
					return 0;
				}
			}
			catch (Exception)
			{
				Debug.WriteLine(name + " not found");
			}
			return 0;
		}

		private bool getBool(WMHeaderInfo head, string name)
		{
			return (getInt(head, name) != 0);
		}

		private string getString(WMHeaderInfo head, string name)
		{
			try
			{
				WM_Attr sAtt = head.GetAttribute(name);
				// A missing attribute gives an empty string; any other value is turned into text
				// and trimmed.
				if (sAtt.DataType == WMT_ATTR_DATATYPE.NotFound)
					return string.Empty;
				else
					return sAtt.Value.ToString().Trim();
			}
			catch (Exception)
			{
				Debug.WriteLine(name + " not found");
			}
			return "";
		}

		/// <summary>
		/// Walks every attribute on stream 0 and keeps each one whose name matches exactly, so
		/// repeated attributes with the same name all come back. Editors without IWMHeaderInfo3
		/// fall back to a single lookup.
		/// </summary>
		private IList<WM_Attr> GetAttribute3(WMHeaderInfo head, string name)
		{
			IList<WM_Attr> list = new List<WM_Attr>();
			ushort _stream = 0;
			uint _dataLen = 0;
			// Reset so that a call with no match leaves 0, and getBitmap then uses the buffer's
			// own pinned address.
			mFirstAttrBase = 0;

			IWMHeaderInfo3 hinfo3 = head.HeaderInfo as IWMHeaderInfo3;

			if (hinfo3 == null)
			{ // file least 7.0
				WM_Attr attr = head.GetAttribute(name);
				if (attr.DataType != WMT_ATTR_DATATYPE.NotFound)
					list.Add(attr);
				return list;
			}

			WMT_ATTR_DATATYPE type = WMT_ATTR_DATATYPE.WMT_TYPE_DWORD;
			object data;

			ushort attrCount = 0;
			hinfo3.GetAttributeCountEx(_stream, out attrCount);
			for (ushort ix = 0; ix < attrCount; ix++)
			{
				ushort nameLen = 0;
				ushort langinx = 0;
				try
				{
					// The first call passes no name buffer and a zero data pointer, so it only
					// reports the name length, type and data length. Exceptions from it are
					// ignored.
					hinfo3.GetAttributeByIndexEx(_stream, ix, null, ref nameLen, out type, out langinx
						, IntPtr.Zero, ref _dataLen);
				}
				catch (Exception)
				{
				}

				StringBuilder attName = new StringBuilder(nameLen);

				// here you have to know what exactly is the type and what size the data is

				switch (type)
				{
				case WMT_ATTR_DATATYPE.WMT_TYPE_DWORD:
				case WMT_ATTR_DATATYPE.WMT_TYPE_BOOL:   // 4 bytes
					data = (uint)0;
					break;

				case WMT_ATTR_DATATYPE.WMT_TYPE_GUID:  // 16 bytes, used mostly internal
					data = Guid.NewGuid();
					break;

				case WMT_ATTR_DATATYPE.WMT_TYPE_QWORD:  // 8 bytes
					data = (ulong)0;
					break;

				case WMT_ATTR_DATATYPE.WMT_TYPE_WORD:   // 2 bytes
					data = (ushort)0;
					break;

				case WMT_ATTR_DATATYPE.WMT_TYPE_STRING:
				case WMT_ATTR_DATATYPE.WMT_TYPE_BINARY:
					data = new byte[_dataLen];
					break;

				default:
					throw new InvalidOperationException(
						string.Format("Not supported data type: {0}", type.ToString()));
				}

				GCHandle hData = GCHandle.Alloc(data, GCHandleType.Pinned);
				try
				{
					IntPtr ptr = hData.AddrOfPinnedObject();

					// The second call fills the name and writes the value into the pinned buffer.
					hinfo3.GetAttributeByIndexEx(_stream, ix, attName, ref nameLen, out type, out langinx
						, ptr, ref _dataLen);

					if (type == WMT_ATTR_DATATYPE.WMT_TYPE_STRING)
					{
						// Reads UTF-16 text up to the first null character.
						data = Marshal.PtrToStringUni(ptr);
					}
					else if (type == WMT_ATTR_DATATYPE.WMT_TYPE_BOOL)
					{
						// The native write changed the pinned boxed uint, which is then turned
						// into a bool.
						data = ((uint)data != 0);
					}

					// The name is only known after the second call, so the filter runs here. The
					// finally block still frees the handle on continue.
					if (name != attName.ToString())
					{
						continue;
					}

					if (list.Count == 0)
						mFirstAttrBase = ptr.ToInt64();
					list.Add(new WM_Attr(name, type, data));
				}
				finally
				{
					hData.Free();
				}
			}
			return list;
		}

		/// <summary>
		/// Decodes only the first matching value. It returns null when none exists or when any step
		/// throws, and logs the failure to Trace.
		/// </summary>
		private PictureContents getBitmap(WMHeaderInfo head, string name)
		{
			try
			{
				IList<WM_Attr> list = GetAttribute3(head, name);
				if (list.Count < 1) return null;

				WM_Attr pic = list[0];

				byte[] bits = (byte[])pic.Value;

				/*
					typedef struct tag_WM_PICTURE
					{
						LPWSTR pwszMIMEType;       // MIME Type（4 bytes + 24 bytes）
						BYTE   bPictureType;       // Picture Type（1 bytes）
						LPWSTR pwszDescription;    // Description（4 bytes + 14 bytes）
						DWORD  dwDataLen;          // Picture Data length（4 bytes）
						BYTE*  pbData;             // Picture Data address（8 bytes）
					} WM_PICTURE;
				*/

				GCHandle hBits = GCHandle.Alloc(bits, GCHandleType.Pinned);
				try
				{
					// The WM_PICTURE blob stores absolute pointers into the buffer it was read
					// into. Each pointer minus the address the buffer had when it was read gives
					// an offset into bits, so a pointer of baseAddr + 40 reads from bits[40].
					long baseAddr = (mFirstAttrBase != 0) ? mFirstAttrBase : hBits.AddrOfPinnedObject().ToInt64();

					BinaryReader okat = new BinaryReader(new MemoryStream(bits));
					// The fields are read in struct order, pointers at the process's pointer size: MIME pointer, picture
					// type byte, description pointer, data length, data pointer. The read stops at
					// the first failure, and the catch turns it into null.
					IntPtr p = new IntPtr(IntPtr.Size == 8 ? okat.ReadInt64() : okat.ReadInt32());
					string mime = readPictureString(bits, baseAddr, p);
					byte type = okat.ReadByte();
					p = new IntPtr(IntPtr.Size == 8 ? okat.ReadInt64() : okat.ReadInt32());
					string desc = readPictureString(bits, baseAddr, p);
					// Read as uint; a value above int.MaxValue turns negative and is rejected by
					// the check below.
					int buflen = (int)okat.ReadUInt32();

					p = new IntPtr(IntPtr.Size == 8 ? okat.ReadInt64() : okat.ReadInt32());
					long offset = p.ToInt64() - baseAddr;
					// Example: bits.Length 100 and buflen 30 allow offsets up to 70, so an offset
					// of 60 copies bits[60..89] and 80 throws.
					if (buflen < 0 || offset < 0 || offset > bits.Length - buflen)
						throw new InvalidDataException("Picture data out of range.");
					byte[] data = new byte[buflen];
					Buffer.BlockCopy(bits, (int)offset, data, 0, buflen);

					PictureContents pict = new PictureContents(mime, data, type, desc);
					return pict;
				}
				finally
				{
					hBits.Free();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.GetType().Name);
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(ex.StackTrace);
			}
			return null;
		}

		/// <summary>
		/// A zero pointer means no string. Otherwise the scan moves two bytes at a time from the
		/// offset to the first 0x00 0x00 pair. Example: bytes 'a',0,0,0 at the offset give "a". It
		/// throws when the offset is outside bits or no terminator is found.
		/// </summary>
		private static string readPictureString(byte[] bits, long baseAddr, IntPtr p)
		{
			if (p == IntPtr.Zero)
				return null;
			long offset = p.ToInt64() - baseAddr;
			if (offset < 0 || offset >= bits.Length)
				throw new InvalidDataException("Picture string out of range.");
			int start = (int)offset;
			for (int i = start; i + 1 < bits.Length; i += 2)
			{
				if (bits[i] == 0 && bits[i + 1] == 0)
					return Encoding.Unicode.GetString(bits, start, i - start);
			}
			throw new InvalidDataException("Picture string not terminated.");
		}

		/// <summary>
		/// Parses a different layout: an optional encoding byte (0 to 3), a three-character image
		/// type, a picture-type byte, a null-terminated description and then the image bytes. An
		/// unrecognised first byte is rewound and read as part of the image type.
		/// </summary>
		private PictureContents getBitmap22(WMHeaderInfo head, string name)
		{
			try
			{
				WM_Attr picture = head.GetAttribute(name);
				if (picture.DataType == WMT_ATTR_DATATYPE.NotFound)
					return null;

				byte[] dat = (byte[])picture.Value;

				Encoding enc = Encoding.Default;
				MemoryStream ory = new MemoryStream(dat);
				switch (ory.ReadByte())
				{
				case 0x01: // Encording.Unicoding
					enc = Encoding.Unicode;
					break;

				case 0x02:
					enc = Encoding.BigEndianUnicode;
					break;

				case 0x03: // Encording.UTF8
					enc = Encoding.UTF8;
					break;

				case 0x00: // Encording.Default
					break;

				default:
					ory.Seek(0, SeekOrigin.Begin);
					break;
				}

				BinaryReader reader = new BinaryReader(ory, enc);
				string imageType = new string(reader.ReadChars(3));
				// Example: "JPG" becomes "image/jpg".
				string mime = "image/" + imageType.ToLower();

				byte type = reader.ReadByte();

				StringBuilder descS = new StringBuilder();
				char chr;
				while ((chr = reader.ReadChar()) != 0x00)
				{
					descS.Append(chr);
				}
				string desc = descS.ToString();

				// Everything after the description's terminator is taken as image data.
				byte[] bits = reader.ReadBytes(dat.Length - (int)ory.Position);

				PictureContents content = new PictureContents(mime, bits, type, desc);
				return content;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.GetType().Name);
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(ex.StackTrace);
			}
			return null;
		}

		#endregion

		/// <summary>
		/// ISongInfoインタフェース制御オブジェクトを取得します
		/// </summary>
		/// <exception cref="MusicFileException">ファイル形式エラー。</exception>
		/// <returns>ISongInfoインタフェース制御オブジェクト</returns>
		public ISongInfo readSongInfo()
		{
			// Throws when the file is missing, whether or not its folder exists.
			if (!System.IO.File.Exists(mFilePath))
				throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NotFound);

			ManagedPathContext manager = ManagedPathContext.Create();
			IManagedFilePath iFile = manager.GetManagedPath(mFilePath);

			SongInfo info = new SongInfo();

			//システム情報
			FileInfo file = new FileInfo(mFilePath);

			//プライベートに登録日情報が無いので、SOGATT要素に追加する

			SongAttribute dateAtt = new SongAttribute();
			// Attribute 1002, sub-ID 0, carries the file's UTC creation time, formatted as
			// "yyyy-MM-dd HH:mm:ss".
			dateAtt.ATT_ID = 1002;
			dateAtt.ATT_SUB_ID = 0;
			dateAtt.STR_VALUE.Add(string.Format("{0:yyyy-MM-dd HH:mm:ss}", file.CreationTimeUtc));
			info.SONGATT.Add(dateAtt);

			info.FILE_DATE = file.LastWriteTime;
			info.FILE_DIR = manager.GetManagedPath(file.DirectoryName);
			// Example: ".WMA" becomes "wma". The same value is reused as ENC_TYPE below.
			info.FILE_EXT = (file.Extension == null) ? "" : file.Extension.Replace(".", "").ToLower();
			info.FILE_NAME = file.Name;
			info.FILE_SIZE = (int)file.Length;

			//WMヘッダ情報
			IWMMetadataEditor edit = WM.CreateEditor();
			try
			{
				edit.Open(mFilePath);
				
				try
				{
					WMHeaderInfo head = new WMHeaderInfo((IWMHeaderInfo)edit);
					// Duration is stored in 100 ns units, so 2,400,000,000 / 1000 / 10000 gives
					// 240 seconds.
					info.DURATION = (int)(getLong(head, "Duration") / 1000 / 10000);
					info.ENC_TYPE = info.FILE_EXT;
					info.BIT_RATE = getInt(head, "Bitrate");
					info.IS_PROTECTED = getBool(head, "Is_Protected");
					info.IS_VBR = getBool(head, "IsVBR");

					info.GENRE_NAME = getString(head, "WM/Genre");
					info.AUTHOR_NAME = getString(head, "Author");
					info.ALBUM_ARTIST_NAME = getString(head, "WM/AlbumArtist");
					//Artist Name 編集
					if (info.AUTHOR_NAME != "")
					{
						// Author is preferred; the album artist is used only when Author is empty.
						info.ARTIST_NAME = info.AUTHOR_NAME;
					}
					else
					{
						info.ARTIST_NAME = info.ALBUM_ARTIST_NAME;
					}
					info.ALBUM_NAME = getString(head, "WM/AlbumTitle");
					info.ALBUM_TRACK = getInt(head, "WM/TrackNumber");
					info.SONG_NAME = getString(head, "Title");
					if (info.SONG_NAME.Equals(""))
					{
						// An empty title falls back to the file name without its extension.
						info.SONG_NAME = System.IO.Path.GetFileNameWithoutExtension(info.FILE_NAME);
					}
					info.COMPOSER_NAME = getString(head, "WM/Composer");
					info.CONDUCTOR_NAME = getString(head, "WM/Conductor");
					info.DESCRIPTION = getString(head, "Description");
					info.PUBLISHER = getString(head, "WM/Publisher");
					info.WRITER_NAME = getString(head, "WM/Writer");
					info.YEAR = StringFunctions.ParseYear(getString(head, "WM/Year"));
					info.USER_RATING = 0;


					PictureContents pictCont = getBitmap(head, "WM/Picture");
					if (pictCont != null)
					{
						try
						{
							// The bitmap is built at 256x256 before the choice is made. A failure
							// here is swallowed and leaves info without a picture.
							Bitmap pict = pictCont.CreateBitmap(new System.Drawing.Size(256, 256));
							if (info.PICT_ID == null)
							{
								info.PICT_ID = pictCont;
								info.PICTURE.Add(pict);
							}
							else if (info.PICT_ID.PictureType != 1 && pictCont.PictureType == 1)
							{
								info.PICT_ID = pictCont;
								info.PICTURE.Clear();
								info.PICTURE.Add(pict);
							}
						}
						catch (Exception) { }
					}

					info.SONG_ID = manager.GetManagedPath(mFilePath).UniqueID;

					// Folder names containing \, / or : are skipped. The folder name fills an
					// empty album, and the folder's parent fills an empty artist.
					DirectoryInfo folder = Directory.GetParent(mFilePath);
					//rubbish data check
					if (folder != null && folder.Name.IndexOfAny(new char[] { '\\', '/', ':' }) < 0)
					{
						//match 1st
						if (String.IsNullOrEmpty(info.ALBUM_NAME))
						{
							info.ALBUM_NAME = folder.Name;
						}

						DirectoryInfo parentFolder = folder.Parent;

						//rubbish data check
						if (parentFolder != null
							&& parentFolder.Name.IndexOfAny(new char[] { '\\', '/', ':' }) < 0
							&& String.IsNullOrEmpty(info.ARTIST_NAME))
						{
							info.ARTIST_NAME = parentFolder.Name;
						}
					}
				}
				finally
				{
					edit.Close();
				}
			}
			catch (Exception ex)
			{
				// Any failure while reading the header is rethrown as BrokenFile, with the
				// original exception kept as the inner one.
				throw new MusicFileException(mFilePath, MusicFileException.ErrorType.BrokenFile, "", ex);
			}
			finally
			{
				if (edit != null)
				{
					try
					{
						// Always runs, and errors from the release are ignored.
						Marshal.ReleaseComObject(edit);
					}
					catch { }
					edit = null;
				}
			}

			// The sample format is read only for unprotected files. A failure leaves the SAMPLE_
			// fields unset.
			if (!info.IS_PROTECTED)
			{
				try
				{
					using (WmaStream stream = new WmaStream(mFilePath))
					{
						WaveLib.WaveFormat format = stream.Format;
						info.SAMPLE_BIT = format.wBitsPerSample;
						info.SAMPLE_RATE = format.nSamplesPerSec;
						info.SAMPLE_CH = format.nChannels;
					}
				}
				catch (Exception)
				{
					//取れなくてもいい
				}
			}
			return info;
		}

		/// <summary>
		/// WMF目次情報編集インスタンスを生成します
		/// </summary>
		/// <returns></returns>
		private TagEditor getEditor()
		{
			// Throws NotFound only when both the file and its folder are missing. A missing file
			// in an existing folder is passed on to TagEditor.
			if (!System.IO.File.Exists(mFilePath) && !Directory.Exists(System.IO.Path.GetDirectoryName(mFilePath)))
				throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NotFound);

			return new TagEditor(mFilePath);
		}

		/// <summary>
		/// ISongInfoインタフェース制御オブジェクトの情報を書き込む
		/// </summary>
		/// <param name="info">ISongInfoインタフェース制御オブジェクト</param>
		public void writeSongInfo(ISongInfo info)
		{
			// Dispose at the end of the using block flushes all the edits to the file.
			using (TagEditor edit = getEditor())
			{
				//タイトル
				edit.SetText("Title", info.SONG_NAME);
				//ジャンル
				edit.SetText("WM/Genre", info.GENRE_NAME);
				//アーティスト
				edit.SetText("Author", info.ARTIST_NAME);
				// Clears the album artist, so a later readSongInfo takes ARTIST_NAME from Author,
				// or from the folder when Author is empty.
				edit.SetText("WM/AlbumArtist", String.Empty);
				//アルバム
				edit.SetText("WM/AlbumTitle", info.ALBUM_NAME);
				//アルバムトラック番号
				if (info.ALBUM_TRACK == 0)
					edit.RemoveItem("WM/TrackNumber");
				else
					edit.SetInt("WM/TrackNumber", info.ALBUM_TRACK);
				//年式
				edit.SetText("WM/Year", info.YEAR);
			}
		}

		/// <summary>
		/// ISongInfoインタフェース制御オブジェクトの情報を元に、タグ情報を強制的に復元する
		/// </summary>
		/// <param name="info">ISongInfoインタフェース制御オブジェクト</param>
		public void restoructSongInfo(ISongInfo info)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// オーディオファイル内に埋め込まれたメタ情報を削除する
		/// </summary>
		public void removeSongInfo()
		{
			throw new NotSupportedException();
		}

		private void addSongInfo(TagEditor edit, ISongInfo info)
		{
		}


		/// <summary>
		/// オーディオファイルのストリームを開く
		/// </summary>
		/// <returns>関連づけられたメモリ ストリームの内容を読み込むリーダ</returns>
		public BinaryReader getPCMReader()
		{
			// A missing folder gives OpenFailed, and a missing file in an existing folder gives
			// NotFound.
			if (!System.IO.File.Exists(mFilePath))
			{
				if (!Directory.Exists(System.IO.Path.GetDirectoryName(mFilePath)))
					throw new MusicFileException(mFilePath, MusicFileException.ErrorType.OpenFailed);
				else
					throw new MusicFileException(mFilePath, MusicFileException.ErrorType.NotFound);
			}
			try
			{
				// Any decoder failure becomes BrokenFile. Disposing the returned reader also
				// closes the stream.
				return new BinaryReader(new WmaStream(mFilePath));
			}
			catch (Exception)
			{
				throw new MusicFileException(mFilePath, MusicFileException.ErrorType.BrokenFile);
			}
		}
	}
}
