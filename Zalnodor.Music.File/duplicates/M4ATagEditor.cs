/*
 * Reads an MP4/M4A file's box tree once, in the constructor. It records the boxes it later needs,
 * the raw meta and hdlr headers, the brand list and every ilst tag item. Callers then edit the tag
 * list in memory and Write rewrites it in place. analyzeCurrent walks the boxes recursively and
 * matches each box's slash-separated path against an ordered pattern table to decide how to handle
 * it. Write rebuilds the whole meta box in memory, absorbs any size change through padding, the
 * root free box or by shifting mdat and its chunk offsets, then stamps the mvhd modification time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Zalnodor.Music.File
{
	public class M4ATagEditor : IDisposable
	{
		/// <summary>
		/// Set by the first Dispose call so that later calls return at once.
		/// </summary>
		bool disposed;

		string fileName;
		Stream fileStream;

		/// <summary>
		/// Boxes recorded during parsing, in file order; findBoxPosition and Write look them up by
		/// path, taking the first match.
		/// </summary>
		List<BoxPosition> boxPositions = new List<BoxPosition>();
		ulong metaFreeLength;
		/// <summary>
		/// Tag items in file order, with editable MetaItem and raw ReadOnlyMetaItem entries mixed;
		/// Write serializes them into ilst in exactly this order.
		/// </summary>
		List<IMetaItem> metaItems = new List<IMetaItem>();
		/// <summary>
		/// Header bytes of the first meta box: size, type, optional 64-bit size and the 4-byte
		/// version/flags, so 12 bytes, or 20 when the size is extended; null when the file has no
		/// meta.
		/// </summary>
		byte[] metaHeader;
		/// <summary>
		/// The whole first hdlr box inside meta, copied back unchanged by Write; null when absent.
		/// </summary>
		byte[] metaHander;

		/// <summary>
		/// brands holds the major brand at index 0 followed by the compatible brands.
		/// </summary>
		class Ftyp
		{
			public uint version;
			public List<string> brands = new List<string>();
		}

		/// <summary>
		/// Stays null until a root ftyp box is parsed, which makes FindType return false.
		/// </summary>
		Ftyp ftyp;

		/// <summary>
		/// Pairs a regex over the box path with the handling analyzeCurrent applies to boxes that
		/// match it.
		/// </summary>
		class BoxPattern
		{
			public readonly Regex path_pattern;
			public readonly BoxType box_type;

			BoxPattern() { }
			public BoxPattern(Regex path_pattern, BoxType box_type)
			{
				this.path_pattern = path_pattern;
				this.box_type = box_type;
			}
		}

		/// <summary>
		/// Checked in order and only the first match applies, so the "----" entry must stay above
		/// the generic ilst child entry, or freeform items would be parsed as editable data items.
		/// Boxes matching no entry are skipped whole.
		/// </summary>
		readonly BoxPattern[] boxPatterns = new BoxPattern[] 
		{
			new BoxPattern(new Regex(@"^/ftyp$"),						BoxType.Ftyp),
			new BoxPattern(new Regex(@"^/moov/mvhd$"),					BoxType.Leaf),
			new BoxPattern(new Regex(@"^/moov$"),						BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/trak$"),					BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/trak/mdia$"),				BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/trak/mdia/minf$"),		BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/trak/mdia/minf/stbl$"),	BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/trak/mdia/minf/stbl/stco$"),	BoxType.Leaf),
			new BoxPattern(new Regex(@"^/moov/trak/mdia/minf/stbl/co64$"),	BoxType.Leaf),
			new BoxPattern(new Regex(@"^/moov/udta$"),					BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/udta/meta$"),				BoxType.MetaContainer),
			new BoxPattern(new Regex(@"^/moov/udta/meta/hdlr$"),		BoxType.MetaHandler),
			new BoxPattern(new Regex(@"^/moov/udta/meta/ilst$"),		BoxType.StandardContainer),
			new BoxPattern(new Regex(@"^/moov/udta/meta/ilst/----$"),	BoxType.ReadOnlyMetaItem),
			new BoxPattern(new Regex(@"^/moov/udta/meta/ilst/[^/]+$"),	BoxType.StandardSkipContainer),
			new BoxPattern(new Regex(@"^/moov/udta/meta/ilst/[^/]+/data$"),	BoxType.MetaItemData),
			new BoxPattern(new Regex(@"^/moov/udta/meta/(free|skip)$"),	BoxType.MetaFree),
			new BoxPattern(new Regex(@"^/(free|skip)$"),				BoxType.RootFree),
			new BoxPattern(new Regex(@"^/mdat$"),						BoxType.Leaf),
		};

		public M4ATagEditor(string fileName)
			:this(fileName, true)
		{ }
		/// <summary>
		/// With update true the file is opened read-write and unshared, which Write needs; false
		/// opens it read-only and lets others read. Parsing runs here, so a malformed box throws
		/// InvalidDataException out of the constructor.
		/// </summary>
		public M4ATagEditor(string fileName, bool update)
		{
			this.fileName = fileName;
			if (update)
			{
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			}
			else
			{
				fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			}

			analyzeRoot();
		}

		/// <summary>
		/// Each analyzeCurrent call leaves the position at the end of the box it read, so this loop
		/// visits consecutive top-level boxes until the file ends.
		/// </summary>
		void analyzeRoot()
		{
			while ((fileStream.Position < fileStream.Length))
			{
				analyzeCurrent("");
			}
		}

		/// <summary>
		/// Reads one box header at the current position, validates its size, dispatches on the
		/// first matching pattern (recursing for containers) and ends positioned just after the
		/// box. pathCurrent is the parent's path, empty at the root, so a trak under moov gets
		/// "/moov/trak".
		/// </summary>
		void analyzeCurrent(string pathCurrent)
		{
			BoxPosition box = new BoxPosition();
			box.box_position = (ulong)fileStream.Position;
			box.box_size = StreamAccessor.readUint(fileStream);
			box.box_type = StreamAccessor.readString(fileStream, 4, StreamAccessor.EncLatin1);
			box.box_path = string.Format("{0}/{1}", pathCurrent, box.box_type);

			// A 32-bit size of 0 means the box runs to the end of the file; 1 means a 64-bit size
			// follows the type, making the header 16 bytes instead of 8.
			if (box.box_size == 0)
			{
				// ファイルサイズに拡張
				box.box_size = (ulong)fileStream.Length - box.box_position;
			}
			else if (box.box_size == 1)
			{
				// 64bit
				box.bExtraSize = true;
				box.box_size = StreamAccessor.readULong(fileStream);
			}

			// read_length is the header length consumed, 8 or 16; the size must cover at least
			// that header and the box must end within the file.
			ulong read_length = (ulong)fileStream.Position - box.box_position;
			if (box.box_size <= 0 || box.box_size < read_length
				|| (ulong)fileStream.Length < box.box_position
				|| (ulong)fileStream.Length - box.box_position < box.box_size)
			{
				throw new InvalidDataException();
			}

			// For example, a box at offset 32 with size 100 ends at 132, where its next sibling
			// starts.
			ulong box_end = box.box_position + box.box_size;
			foreach (BoxPattern pattern in boxPatterns)
			{
				Match result = pattern.path_pattern.Match(box.box_path);
				if (result.Success)
				{
					switch (pattern.box_type)
					{
						case BoxType.Ftyp:
							{
								ftyp = new Ftyp();

								// The ftyp body is a 4-character major brand, a 32-bit minor
								// version, then 4-character compatible brands up to the box end.
								ftyp.brands.Add(StreamAccessor.readString(fileStream, 4, StreamAccessor.EncLatin1));
								ftyp.version = StreamAccessor.readUint(fileStream);
								while (fileStream.Position < (long)box_end)
								{
									ftyp.brands.Add(StreamAccessor.readString(fileStream, 4, StreamAccessor.EncLatin1));
								}

								boxPositions.Add(box);
							}
							break;

						case BoxType.MetaContainer:
							{
								// meta is a full box whose 4-byte version/flags precede its
								// children and must be consumed before recursing, hence
								// read_length grows by 4.
								uint meta_header = StreamAccessor.readUint(fileStream);
								read_length += 4;
								// Only the first meta header is kept, rebuilt from the parsed
								// values and using the 64-bit size form when the file did.
								if (metaHeader == null)
								{
									using (MemoryStream os = new MemoryStream())
									{
										if (box.bExtraSize)
										{
											StreamAccessor.writeInt(os, 1);
											StreamAccessor.writeString(os, box.box_type, StreamAccessor.EncLatin1);
											StreamAccessor.writeLong(os, box.box_size);
										}
										else
										{
											StreamAccessor.writeInt(os, (uint)box.box_size);
											StreamAccessor.writeString(os, box.box_type, StreamAccessor.EncLatin1);
										}
										StreamAccessor.writeInt(os, meta_header);
										os.Flush();
										os.Close();
										metaHeader = os.ToArray();
									}
								}
								// 以下 StandardContainer と同じ
								goto case BoxType.StandardContainer;
							}
						// Children are parsed up to the container's end; ilst item boxes
						// (StandardSkipContainer) are recursed into but not recorded, since only
						// their data children are used.
						case BoxType.StandardContainer:
						case BoxType.StandardSkipContainer:
							{
								if (pattern.box_type == BoxType.StandardSkipContainer)
								{ }
								else
								{
									boxPositions.Add(box);
								}

								while (fileStream.Position < (long)box_end)
								{
									analyzeCurrent(box.box_path);
								}
								break;
							}
						// Freeform "----" items are kept as the complete raw box, header included,
						// by seeking back to the box start; sizes above int.MaxValue are rejected
						// because array lengths are int.
						case BoxType.ReadOnlyMetaItem:
							{
								if (box.box_size > (ulong)int.MaxValue)
								{
									throw new InvalidDataException();
								}
								fileStream.Position = (long)box.box_position;
								byte[] bdata = StreamAccessor.readBytes(fileStream, (int)box.box_size);

								ReadOnlyMetaItem item = new ReadOnlyMetaItem( bdata);
								metaItems.Add(item);
							}
							break;
						// A data box body is a 4-byte type and a 4-byte locale followed by the
						// value, and the item is named after the parent box type. Example: a
						// 25-byte data box with an 8-byte header leaves 25 - 8 - 8 = 9 value
						// bytes.
						case BoxType.MetaItemData:
							{
								if (box.box_size < read_length + 8 || box.box_size - read_length - 8 > (ulong)int.MaxValue)
								{
									throw new InvalidDataException();
								}
								string name = pathCurrent.Substring(pathCurrent.LastIndexOf('/') + 1);
								MetaItem item = new MetaItem(name);
								item.data_type = StreamAccessor.readUint(fileStream);
								item.data_locale = StreamAccessor.readUint(fileStream);
								item.data = StreamAccessor.readBytes(fileStream, (int)(box.box_size - read_length) - 8);
								metaItems.Add(item);
							}
							break;
						// A root free box is recorded only after a meta box has been seen, i.e.
						// when it follows such a moov; Write uses it as slack for meta size
						// changes.
						case BoxType.RootFree:
							if (metaHeader == null)
							{ }
							else
							{
								boxPositions.Add(box);
							}
							break;
						case BoxType.Leaf:
							boxPositions.Add(box);
							break;
						case BoxType.MetaFree:
							metaFreeLength += box.box_size;
							break;
						// Only the first hdlr is copied, but every hdlr box is recorded.
						case BoxType.MetaHandler:
							if (metaHander == null)
							{
								if (box.box_size > (ulong)int.MaxValue)
								{
									throw new InvalidDataException();
								}
								fileStream.Position = (long)box.box_position;
								metaHander = StreamAccessor.readBytes(fileStream, (int)box.box_size);
							}
							boxPositions.Add(box);
							break;
					}
					break;
				}
			}
			// Realigns to the box end whether the handler read less (unmatched and leaf boxes) or
			// seeked elsewhere, so the caller's loop resumes at the next sibling.
			if (fileStream.Position != (long)box_end)
			{
				fileStream.Seek((long)box_end, SeekOrigin.Begin);
			}
		}

		/// <summary>
		/// Linear scan returning the first recorded box whose path matches, or null.
		/// </summary>
		BoxPosition findBoxPosition(Regex patternPath)
		{
			foreach (BoxPosition box in boxPositions)
			{
				Match m = patternPath.Match(box.box_path);
				if (m.Success)
				{
					return box;
				}
			}
			return null;
		}

		/// <summary>
		/// Closing the stream releases the exclusive lock taken in update mode.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}
			disposed = true;
			fileName = null;
			if (fileStream != null)
			{
				fileStream.Close();
				fileStream = null;
			}
		}

		~M4ATagEditor()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}


		/// <summary>
		/// Lazily yields only editable MetaItem entries from the live list, skipping
		/// ReadOnlyMetaItem; changing metaItems while enumerating makes List&lt;T&gt; throw.
		/// </summary>
		public IEnumerable<MetaItem> GetMetaItems()
		{
			foreach (IMetaItem item in metaItems)
			{
				if (item is MetaItem)
				{
					yield return (MetaItem)item;
				}
			}
		}
		/// <summary>
		/// Results follow file order, not argument order; an item is added once per matching
		/// argument, so repeated names give repeated entries. The returned list is a new copy, so
		/// callers may remove items while iterating it.
		/// </summary>
		public IList<MetaItem> FindMetaItems(params string[] names)
		{
			List<MetaItem> result = new List<MetaItem>();

			foreach (MetaItem item in GetMetaItems())
			{
				foreach (string name in names)
				{
					if (item.Name == name)
					{
						result.Add(item);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Edits reach the file only when Write runs.
		/// </summary>
		public void RemoveMetaItem(IMetaItem item)
		{
			metaItems.Remove(item);
		}
		public void AddMetaItem(IMetaItem item)
		{
			metaItems.Add(item);
		}



		/// <summary>
		/// The order matters: build the new meta, patch the moov and udta sizes, absorb the
		/// difference in free space, move mdat and its chunk offsets, write meta, then stamp mvhd.
		/// When the meta size changes, moov and mdat must have been found.
		/// </summary>
		public void Write()
		{
			BoxPosition moov = findBoxPosition(new Regex(@"^/moov$"));
			BoxPosition mvhd = findBoxPosition(new Regex(@"^/moov/mvhd$"));
			BoxPosition udta = findBoxPosition(new Regex(@"^/moov/udta$"));
			BoxPosition meta = findBoxPosition(new Regex(@"^/moov/udta/meta$"));
			BoxPosition hdlr = findBoxPosition(new Regex(@"^/moov/udta/meta/hdlr$"));
			BoxPosition free = findBoxPosition(new Regex(@"^/(free|skip)$"));
			BoxPosition mdat = findBoxPosition(new Regex(@"^/mdat$"));
			List<BoxPosition> stcoList = boxPositions.FindAll(delegate(BoxPosition b) { return Regex.IsMatch(b.box_path, @"^/moov/trak/mdia/minf/stbl/stco$"); });
			List<BoxPosition> co64List = boxPositions.FindAll(delegate(BoxPosition b) { return Regex.IsMatch(b.box_path, @"^/moov/trak/mdia/minf/stbl/co64$"); });

			// Bytes by which moov grows (positive) or shrinks (negative); free space absorbs part
			// of it, and what remains is the distance mdat must move.
			long sum_difference = 0;
			byte[] meta_buffer = null;
			bool freeMoved = false;

			using (MemoryStream stream = new MemoryStream())
			{
				bool metaIsExtra = false;
				long hdlrStart = 0;

				// A 20-byte header means the 64-bit size form, whose size field sits at offset 8
				// instead of 0. Without a meta, a fresh 12-byte header with zero size and flags is
				// written and its size is patched below.
				if (metaHeader != null)
				{
					if (metaHeader.Length == 20)
					{
						metaIsExtra = true;
					}
					StreamAccessor.writeBytes(stream, metaHeader);
				}
				else
				{
					StreamAccessor.writeInt(stream, 0u);
					StreamAccessor.writeString(stream, "meta", StreamAccessor.EncLatin1);
					StreamAccessor.writeInt(stream, 0u);
				}

				if (metaHander != null)
				{
					StreamAccessor.writeBytes(stream, metaHander);
				}
				else
				{
					// Default handler box of 0x22 = 34 bytes: size, type, version/flags, a zero
					// word, handler type "mdir", three reserved words and a two-byte empty name.
					StreamAccessor.writeInt(stream, 0x22u);
					StreamAccessor.writeString(stream, "hdlr", StreamAccessor.EncLatin1);
					StreamAccessor.writeInt(stream, 0u);
					StreamAccessor.writeInt(stream, 0u);
					StreamAccessor.writeString(stream, "mdir", StreamAccessor.EncLatin1);
					StreamAccessor.writeInt(stream, 0u);
					StreamAccessor.writeInt(stream, 0u);
					StreamAccessor.writeInt(stream, 0u);
					StreamAccessor.writeBytes(stream, new byte[2]);
				}

				stream.Flush();
				// Despite its name, hdlrStart marks where the ilst box begins.
				hdlrStart = stream.Position;

				StreamAccessor.writeInt(stream, 0u);		// dummy
				StreamAccessor.writeString(stream, "ilst", StreamAccessor.EncLatin1);

				// Each item supplies its complete ilst child box as bytes.
				foreach (IMetaItem item in metaItems)
				{
					StreamAccessor.writeBytes(stream, item.GetILstItem());
				}

                stream.Flush();

                // ilst's header
                long ilstSize = stream.Length - hdlrStart;
                // The ilst size runs from its header to the buffer end; e.g. an 8-byte header plus
                // two 40-byte items gives 88.
                stream.Seek(hdlrStart, SeekOrigin.Begin);
                StreamAccessor.writeInt(stream, (uint)ilstSize);
                stream.Flush();

				stream.Position = stream.Length;

				// free's header
				long metaUse = stream.Length;
				long metaAll = 0;
				if (meta != null)
				{
					metaAll = (long)meta.box_size;
				}
				// Spare bytes left inside the old meta size after the new content and an 8-byte
				// free header; metaAll is 0 when there was no meta.
				long metaLeft = metaAll - metaUse - (long)8;
				
				// With at least 16 spare bytes, a free box pads the meta back to its old size and
				// nothing else moves: old 1000 and new 900 give metaLeft 92 and a 100-byte free
				// box. Otherwise the difference is passed on: new 990 gives sum_difference -10.
				if (8 <= metaLeft)
				{
					StreamAccessor.writeInt(stream, (uint)(8 + metaLeft));
					StreamAccessor.writeString(stream, "free", StreamAccessor.EncLatin1);
					
					byte[] fill = new byte[metaLeft];
					StreamAccessor.writeBytes(stream, fill);
					
					stream.Flush();
				}
				else
				{
					sum_difference = metaUse - metaAll;
				}

				// Writes the final buffer length into the meta size field.
				if (metaIsExtra)
				{
					stream.Seek(8, SeekOrigin.Begin);
					StreamAccessor.writeLong(stream, (ulong)stream.Length);
				}
				else
				{
					stream.Seek(0, SeekOrigin.Begin);
					StreamAccessor.writeInt(stream, (uint)stream.Length);
				}
				stream.Flush();

				stream.Close();

				meta_buffer = stream.ToArray();
			}

			// meta container 
			if (sum_difference != 0)
			{
				// The size change propagates up through the udta and moov headers, each patched in
				// its 32- or 64-bit field; without a udta, 8 more bytes are counted for the udta
				// header created later.
				if (udta != null)
				{
					udta.box_size = udta.box_size + (ulong)sum_difference;
					if (udta.bExtraSize)
					{
						fileStream.Position = (long)udta.box_position + 8;
						StreamAccessor.writeLong(fileStream, udta.box_size);
					}
					else
					{
						fileStream.Position = (long)udta.box_position;
						StreamAccessor.writeInt(fileStream, (uint)udta.box_size);
					}
				}
				else
				{
					sum_difference += 8;
				}

				moov.box_size = moov.box_size + (ulong)sum_difference;
				if (moov.bExtraSize)
				{
					fileStream.Position = (long)moov.box_position + 8;
					StreamAccessor.writeLong(fileStream, moov.box_size);
				}
				else
				{
					fileStream.Position = (long)moov.box_position;
					StreamAccessor.writeInt(fileStream, (uint)moov.box_size);
				}
				fileStream.Flush();
			}

			// On shrink, the root free box starts earlier by the difference and grows by as much,
			// absorbing the freed bytes as zeros, so mdat does not move.
			if (sum_difference < 0)
			{
				ulong difference = (ulong)Math.Abs(sum_difference);

				if (free != null)
				{
					free.box_position = free.box_position - (ulong)difference;
					free.box_size = free.box_size + (ulong)difference;

					fileStream.Position = (long)free.box_position;
					StreamAccessor.writeInt(fileStream, (uint)free.box_size);
					StreamAccessor.writeString(fileStream, "free", StreamAccessor.EncLatin1);

					byte[] fill = new byte[difference];
					StreamAccessor.writeBytes(fileStream, fill);

					sum_difference = 0;
				}
				else
				{
					if ((ulong)16 <= difference)
					{
						fileStream.Position = (long)(meta.box_position + meta.box_size) - (long)difference;
						StreamAccessor.writeInt(fileStream, (uint)free.box_size);
						StreamAccessor.writeString(fileStream, "free", StreamAccessor.EncLatin1);

						byte[] fill = new byte[difference - 8];
						StreamAccessor.writeBytes(fileStream, fill);
					}
				}
				fileStream.Flush();
			}
			else if (0 < sum_difference)
			{
				// Example: a 100-byte free box and a growth of 30 give margin 84, so free shrinks
				// to 70 and sum_difference drops to 0; a growth of 100 shrinks free to 16 and
				// leaves 16 bytes for mdat to move.
				long difference = Math.Abs(sum_difference);

				if (free != null)
				{
					// On growth, the root free box gives up space but keeps at least 16 bytes. Its
					// header moves forward by the whole growth.
					long margin = ((long)free.box_size - 16);
					long margin_difference = 0;
					free.box_position += (ulong)difference;
					freeMoved = true;

					if (0 < margin)
					{
						margin_difference = Math.Min(margin, difference);

						// shrink で減らしても良い値
						free.box_size -= (ulong)margin_difference;

						sum_difference -= margin_difference;
					}
				}
			}

			// 'free' のサイズ修正に使っていない場合
			if (sum_difference != 0 && moov.box_position < mdat.box_position)
			{
				// The remaining bytes shift mdat, so every chunk offset shifts by the same amount.
				// The entry count sits 12 bytes into the box (8-byte header plus version/flags),
				// or 8 bytes further with a 64-bit header.
				foreach (BoxPosition stco in stcoList)
				{
					fileStream.Position = (long)stco.box_position + 12;
					if (stco.bExtraSize)
					{
						fileStream.Position += 8;
					}

					uint stcoCount = StreamAccessor.readUint(fileStream);

					for (uint stcoIndex = 0; stcoIndex < stcoCount; stcoIndex++)
					{
						int stcoValue = (int)StreamAccessor.readUint(fileStream);
						fileStream.Position -= 4;
						StreamAccessor.writeInt(fileStream, (uint)(stcoValue + sum_difference));
					}
					fileStream.Flush();
				}

				foreach (BoxPosition co64 in co64List)
				{
					fileStream.Position = (long)co64.box_position + 12;
					if (co64.bExtraSize)
					{
						fileStream.Position += 8;
					}

					uint co64Count = StreamAccessor.readUint(fileStream);

					for (uint co64Index = 0; co64Index < co64Count; co64Index++)
					{
						// co64 entries are 64-bit offsets, so each step rewinds by 8 bytes.
						long co64Value = (long)StreamAccessor.readULong(fileStream);
						fileStream.Position -= 8;

						StreamAccessor.writeLong(fileStream, (ulong)(co64Value + sum_difference));
					}
					fileStream.Flush();
				}

				// On shrink, mdat is copied toward the file start in 4096-byte blocks from front
				// to back, which cannot overwrite unread data because the destination lies before
				// the source; the file is then truncated.
				if (sum_difference < 0)
				{
					long difference2 = Math.Abs(sum_difference);

					byte[] bin = new byte[4096];

					long readPosition = (long)mdat.box_position;
					long writePosition = readPosition - difference2;

					long rest = (long)mdat.box_size;
					while (0 < rest)
					{
						int read_size = (int)Math.Min((long)bin.Length, rest);

						fileStream.Position = readPosition;
						int read_result = fileStream.Read(bin, 0, read_size);

						fileStream.Position = writePosition;
						fileStream.Write(bin, 0, read_result);

						readPosition += read_result;
						writePosition += read_result;

						rest -= read_result;
					}
					fileStream.SetLength(fileStream.Length - difference2);
					fileStream.Flush();
				}
				else
				{
					// On growth, the file is extended first and blocks are copied from back to
					// front, so no block is overwritten before it is read.
					long difference2 = Math.Abs(sum_difference);

					byte[] bin = new byte[4096];

					long readPosition = (long)(mdat.box_position + mdat.box_size);
					long writePosition = readPosition + difference2;

					long rest = (long)mdat.box_size;

					fileStream.SetLength(fileStream.Length + difference2);

					while (0 < rest)
					{
						int read_size = (int)Math.Min((long)bin.Length, rest);

						readPosition -= read_size;
						writePosition -= read_size;

						fileStream.Position = readPosition;
						int read_result = fileStream.Read(bin, 0, read_size);
						// A short read means the file ended before mdat's recorded end.
						if (read_size != read_result)
						{
							throw new EndOfStreamException();
						}

						fileStream.Position = writePosition;
						fileStream.Write(bin, 0, read_result);

						rest -= read_result;
					} // while (0 < rest)
					fileStream.Flush();
				}
			}


			if (freeMoved)
			{
				// The free header follows the grown moov. It is written once mdat has moved.
				fileStream.Position = (long)free.box_position;
				StreamAccessor.writeInt(fileStream, (uint)free.box_size);
				StreamAccessor.writeString(fileStream, "free", StreamAccessor.EncLatin1);
				fileStream.Flush();
			}

			// A new udta is placed at the tail of the already resized moov, sized to hold only its
			// header and the new meta.
			if (udta == null)
			{
				udta = new BoxPosition();
				udta.box_type = "udta";
				udta.box_path = "/moov/udta";
				udta.box_size = (ulong)(8 + meta_buffer.Length);
				udta.bExtraSize = false;

				udta.box_position = (ulong)(moov.box_position + moov.box_size);
				udta.box_position = udta.box_position - udta.box_size;

				fileStream.Position = (long)udta.box_position;
				StreamAccessor.writeInt(fileStream, (uint)udta.box_size);
				StreamAccessor.writeString(fileStream, udta.box_type, StreamAccessor.EncLatin1);

				sum_difference = sum_difference - (8);
			}

			// meta is written at its old position, or at the end of udta.
			long write_position = 0;
			if (meta != null)
			{
				write_position = (long)meta.box_position;
			}
			else
			{
				write_position = (long)(udta.box_position + udta.box_size) - meta_buffer.Length;
			}
			// Position 0 would overwrite the start of the file, so it is rejected.
			if (write_position == 0)
			{
				//ここに入った場合はファイル不正
				throw new Exception("ファイル不正");
			}

			fileStream.Position = write_position;
			StreamAccessor.writeBytes(fileStream, meta_buffer);
			fileStream.Flush();

			// Stamps mvhd's modification time after skipping the header and version/flags: version
			// 1 has 64-bit creation and modification times, version 0 has 32-bit ones.
			if (mvhd != null)
			{
				// Seconds elapsed since the fixed UTC epoch built here, which is the time base
				// mvhd uses.
				TimeSpan span = (DateTime.UtcNow - (new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc)));
				long second = (long)span.TotalSeconds;

				fileStream.Position = (long)mvhd.box_position + 8;
				if (mvhd.bExtraSize)
				{
					fileStream.Position += 8;
				}

				byte[] version = StreamAccessor.readBytes(fileStream, 4);
				if (version[0] == 1)
				{
					fileStream.Position += 8;
					StreamAccessor.writeLong(fileStream, (ulong)second);
				}
				else
				{
					fileStream.Position += 4;
					StreamAccessor.writeInt(fileStream, (uint)second);
				}
				fileStream.Flush();
			}
		}


		/// <summary>
		/// An empty value removes every item with that name; otherwise the first match is updated,
		/// the duplicates are dropped, and a new item is appended when none exists.
		/// </summary>
		public void SetText(string name, string value)
		{
			IList<MetaItem> items = FindMetaItems(name);
			if (value != string.Empty)
			{
				MetaItem item = null;
				if (0 < items.Count)
				{
					item = items[0];
					// タグ重複時は間引く
					for (int i = 1; i < items.Count; i++)
					{
						this.RemoveMetaItem(items[i]);
					}
				}
				else
				{
					item = new MetaItem(name);
					this.AddMetaItem(item);
				}
				item.SetString(value);
			}
			else
			{
				foreach (MetaItem item in items)
				{
					this.RemoveMetaItem(item);
				}
			}
		}
		/// <summary>
		/// Returns the string of the first match, or "" when there is none.
		/// </summary>
		public string GetText(string name)
		{
			IList<MetaItem> items = FindMetaItems(name);
			if (0 < items.Count)
			{
				return items[0].GetString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Zero removes all trkn items; any other value is cast to short and stored with data type
		/// 0, keeping only the first existing trkn item.
		/// </summary>
		public void SetTrackNumber(int value)
		{
			string name = "trkn";
			IList<MetaItem> items = FindMetaItems(name);

			if (value != 0)
			{
				MetaItem item = null;
				if (0 < items.Count)
				{
					item = items[0];
					// タグ重複時は間引く
					for (int i = 1; i < items.Count; i++)
					{
						this.RemoveMetaItem(items[i]);
					}
				}
				else
				{
					item = new MetaItem(name);
					this.AddMetaItem(item);
				}
				using (MemoryStream ms = new MemoryStream())
				{
					StreamAccessor.writeInt(ms, (short)0);
					StreamAccessor.writeInt(ms, (short)value);
					StreamAccessor.writeInt(ms, (short)0);
					StreamAccessor.writeInt(ms, (short)0);

					ms.Flush();
					ms.Close();

					item.data_type = 0;
					item.data = ms.ToArray();
				}
			}
			else
			{
				foreach (MetaItem item in items)
				{
					this.RemoveMetaItem(item);
				}
			}
		}

		public int GetTrackNumber()
		{
			string name = "trkn";
			IList<MetaItem> items = FindMetaItems(name);

			if (0 < items.Count)
			{
				// Bytes 2 and 3 form a big-endian number: data 00 00 01 02 gives 258; any later
				// bytes are ignored.
				return (items[0].data[2] * 256) + items[0].data[3];
			}

			return 0;
		}

		/// <summary>
		/// True if any given code equals the major brand or a compatible brand; false with no ftyp
		/// or no arguments.
		/// </summary>
		public bool FindType(params string[] types)
		{
			if (ftyp == null)
			{
				return false;
			}

			foreach (string item in types)
			{
				if (ftyp.brands.Contains(item))
				{
					return true;
				}
			}
			return false;
		}
	}

}
