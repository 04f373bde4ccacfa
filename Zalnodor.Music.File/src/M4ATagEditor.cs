/*
 * Opens an MPEG-4 audio file, walks its box tree once in the constructor, and records where the
 * boxes needed for editing lie, such as ftyp, moov, mvhd, udta, meta, hdlr, the chunk offset
 * tables, free and mdat. Each ilst child becomes a MetaItem from its data box, except "----"
 * boxes, which are kept whole as ReadOnlyMetaItem. Callers change the shared item list through
 * SetText, SetTrackNumber, AddMetaItem and RemoveMetaItem, then call Write. Write builds a new
 * meta box in memory and writes it back in place, absorbing any size change with free boxes or by
 * moving mdat and shifting chunk offsets, and stamps mvhd's modification time. Write needs the
 * editor opened with update set to true; Dispose closes the stream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

using Zalnodor.Music.Types;

namespace Zalnodor.Music.File
{
    /// <summary>
    /// MPEG-4 AAC (.M4A) 編集クラス
    /// </summary>
    public class M4ATagEditor : IDisposable
    {
        /// <summary>
        /// Disposeフラグ
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// ファイル名
        /// </summary>
        string fileName = null;

        /// <summary>
        /// ファイルストリーム
        /// </summary>
        Stream fileStream = null;

        /// <summary>
        /// メタ情報の前にある余り領域サイズ
        /// </summary>
        ulong metaFreeLength = 0;

        /// <summary>
        /// headerのmetaタグ
        /// </summary>
        byte[] metaHeader = null;

        /// <summary>
        /// hdlrブロック
        /// </summary>
        byte[] metaHander = null;

        /// <summary>
        /// ftypタグ情報構造体
        /// </summary>
        private class Ftyp
        {
            /// <summary>
            /// Four-byte value read right after the major brand.
            /// </summary>
            public uint version = 0;
            /// <summary>
            /// Entry 0 is the major brand; later entries are the compatible brands that fill the
            /// rest of the box.
            /// </summary>
            public List<string> brands = new List<string>();
        }

        /// <summary>
        /// ftypタグ情報
        /// </summary>
        private Ftyp ftyp = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName"></param>
        public M4ATagEditor(string fileName)
            : this(fileName, true)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="update"></param>
        public M4ATagEditor(string fileName, bool update)
        {
            this.fileName = fileName;
            // Update mode opens the file read-write with no sharing so Write can patch it;
            // otherwise it is opened read-only and shared for reading.
            if (update) {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            } else {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            // The whole box tree is parsed here, so a malformed layout makes the constructor throw
            // InvalidDataException.
            analyzeRoot();
        }

        /// <summary>
        /// Pairs a regular expression on a box path with the handling analyzeCurrent applies to
        /// boxes matching it.
        /// </summary>
        private class BoxPattern
        {
            public readonly Regex path_pattern = null;
            public readonly BoxType box_type = BoxType.Skip;

            private BoxPattern() { }
            public BoxPattern(Regex path_pattern, BoxType box_type)
            {
                this.path_pattern = path_pattern;
                this.box_type = box_type;
            }
        }

        /// <summary>
        /// Patterns are tried in order and the first match wins, so the "----" entry must stay
        /// ahead of the general ilst child pattern; a path matching none is skipped unread.
        /// Example: /moov/udta/meta/ilst/trkn matches StandardSkipContainer, and its child
        /// /moov/udta/meta/ilst/trkn/data matches MetaItemData.
        /// </summary>
        private readonly M4ATagEditor.BoxPattern[] boxPatterns =
            new M4ATagEditor.BoxPattern[]
            {
                new BoxPattern(new Regex(@"^/ftyp$"), BoxType.Ftyp),

                new BoxPattern(new Regex(@"^/moov/mvhd$"), BoxType.Leaf),

                new BoxPattern(new Regex(@"^/moov$"), BoxType.StandardContainer),
                new BoxPattern(new Regex(@"^/moov/trak$"), BoxType.StandardContainer),
                new BoxPattern(new Regex(@"^/moov/trak/mdia$"), BoxType.StandardContainer),
                new BoxPattern(new Regex(@"^/moov/trak/mdia/minf$"), BoxType.StandardContainer),
                new BoxPattern(new Regex(@"^/moov/trak/mdia/minf/stbl$"), BoxType.StandardContainer),
                new BoxPattern(new Regex(@"^/moov/trak/mdia/minf/stbl/stco$"), BoxType.Leaf),
                new BoxPattern(new Regex(@"^/moov/trak/mdia/minf/stbl/co64$"), BoxType.Leaf),
                new BoxPattern(new Regex(@"^/moov/udta$"), BoxType.StandardContainer),

                new BoxPattern(new Regex(@"^/moov/udta/meta$"), BoxType.MetaContainer),
                new BoxPattern(new Regex(@"^/moov/udta/meta/hdlr$"), BoxType.MetaHandler),
                new BoxPattern(new Regex(@"^/moov/udta/meta/ilst$"), BoxType.StandardContainer),
                new BoxPattern(new Regex(@"^/moov/udta/meta/ilst/----$"), BoxType.ReadOnlyMetaItem),
                new BoxPattern(new Regex(@"^/moov/udta/meta/ilst/[^/]+$"), BoxType.StandardSkipContainer),
                new BoxPattern(new Regex(@"^/moov/udta/meta/ilst/[^/]+/data$"), BoxType.MetaItemData),
                new BoxPattern(new Regex(@"^/moov/udta/meta/(free|skip)$"), BoxType.MetaFree),

                new BoxPattern(new Regex(@"^/(free|skip)$"), BoxType.RootFree),

                new BoxPattern(new Regex(@"^/mdat$"), BoxType.Leaf)
            };

        /// <summary>
        /// boxPositions holds the boxes Write needs, in file order, and findBoxPosition returns the
        /// first match. metaItems holds the ilst children in file order, and Write emits them in
        /// that order.
        /// </summary>
        private List<BoxPosition> boxPositions = new List<BoxPosition>();
        private List<IMetaItem> metaItems = new List<IMetaItem>();

        /// <summary>
        /// ルート解析API
        /// </summary>
        private void analyzeRoot()
        {
            // Each analyzeCurrent call leaves the stream at the end of the box it read, so this
            // loop steps through the top-level boxes one by one.
            while (fileStream.Position < fileStream.Length) {
                analyzeCurrent("");
            }
        }

        /// <summary>
        /// ボックス解析API
        /// </summary>
        /// <param name="pathCurrent"></param>
        private void analyzeCurrent(string pathCurrent)
        {
            // Reads one box header at the current stream position, handles the box by its path,
            // then recurses into containers.
            BoxPosition posi = new BoxPosition();
            posi.box_position = (ulong)fileStream.Position;
            posi.box_size = StreamAccessor.readUint(fileStream);
            posi.box_type = StreamAccessor.readString(fileStream, 4, StreamAccessor.EncLatin1);
            // The path is the parent path plus this type, so "" and "moov" give "/moov", and
            // "/moov" and "udta" give "/moov/udta".
            posi.box_path = string.Format("{0}/{1}", pathCurrent, posi.box_type);

            // Size 0 means the box runs to the end of the file; size 1 means a 64-bit size follows
            // the type field.
            if (posi.box_size == 0) {
                posi.box_size = (ulong)fileStream.Length - posi.box_position;
            } else if (posi.box_size == 1) {
                posi.bExtraSize = true;
                posi.box_size = StreamAccessor.readULong(fileStream);
            }
            // Header bytes consumed so far: 8, or 16 with a 64-bit size. A size smaller than its
            // own header, or one reaching past the end of the file, is rejected; the comparison
            // is written so that a huge 64-bit size cannot overflow. Example: a box at 100 with
            // size 50 needs a file of at least 150 bytes.
            ulong readSize = (ulong)fileStream.Position - posi.box_position;
            if (posi.box_size <= 0 || posi.box_size < readSize
                || (ulong)fileStream.Length < posi.box_position
                || (ulong)fileStream.Length - posi.box_position < posi.box_size) {
                throw new InvalidDataException();
            }
            // End offset of this box; it bounds the child loops and is used to realign the stream
            // at the end.
            ulong posiLimit = posi.box_position + posi.box_size;

            // Only the first matching pattern is handled; the break after the switch leaves the
            // loop.
            foreach (BoxPattern pattern in boxPatterns) {
                Match match = pattern.path_pattern.Match(posi.box_path);
                if (match.Success) {
                    switch (pattern.box_type) {
                        case BoxType.MetaContainer:
                            // meta is a full box: a four-byte version and flags field comes before
                            // its children, so readSize grows by 4.
                            uint version = StreamAccessor.readUint(fileStream);
                            readSize += 4;
                            // Only the first meta header is kept. It is rebuilt as an 8- or
                            // 16-byte header plus the version field, giving 12 or 20 bytes, and
                            // Write takes a length of 20 to mean the 64-bit size form.
                            if (null == metaHeader) {
                                MemoryStream s = new MemoryStream();
                                try {
                                    if (posi.bExtraSize) {
                                        StreamAccessor.writeInt(s, 1);
                                        StreamAccessor.writeString(s, posi.box_type, StreamAccessor.EncLatin1);
                                        StreamAccessor.writeLong(s, posi.box_size);
                                    } else {
                                        StreamAccessor.writeInt(s, (uint)posi.box_size);
                                        StreamAccessor.writeString(s, posi.box_type, StreamAccessor.EncLatin1);
                                    }
                                    StreamAccessor.writeInt(s, version);
                                    s.Flush();
                                    s.Close();
                                    metaHeader = s.ToArray();
                                } finally {
                                    s.Dispose();
                                }
                            }
                            // FALLTHROUGH
                            goto case BoxType.StandardContainer;

                        case BoxType.StandardContainer: // FALLTHROUGH
                        case BoxType.StandardSkipContainer:
                            // ilst item boxes such as trkn are descended into but not recorded;
                            // their data child becomes the MetaItem.
                            if (pattern.box_type != BoxType.StandardSkipContainer) {
                                boxPositions.Add(posi);
                            }
                            while (fileStream.Position < (long)posiLimit) {
                                analyzeCurrent(posi.box_path);
                            }
                            break;

                        case BoxType.ReadOnlyMetaItem:
                            // The "----" box is reread from its start, header included, so it can
                            // be written back byte for byte; the int.MaxValue cap keeps the length
                            // usable as an array size.
                            if (posi.box_size > int.MaxValue) {
                                throw new InvalidDataException();
                            }
                            fileStream.Position = (long)posi.box_position;
                            byte[] data = StreamAccessor.readBytes(fileStream, (int)posi.box_size);
                            ReadOnlyMetaItem rom = new ReadOnlyMetaItem(data);
                            metaItems.Add(rom);
                            break;

                        case BoxType.MetaItemData:
                            {
                                // After the header, a data box holds a four-byte type and a
                                // four-byte locale, then the value. Example: a box of size 24 with
                                // an 8-byte header leaves 16 bytes, 8 of them for type and locale
                                // and 8 for the value.
                                if (posi.box_size - readSize < 8 || posi.box_size - readSize - 8 > int.MaxValue) {
                                    throw new InvalidDataException();
                                }
                                // The item name is the parent box type, the last segment of
                                // pathCurrent; for example, "trkn" comes from
                                // "/moov/udta/meta/ilst/trkn".
                                string itemType = pathCurrent.Substring(pathCurrent.LastIndexOf('/') + 1);
                                MetaItem item = new MetaItem(itemType);
                                item.data_type = StreamAccessor.readUint(fileStream);
                                item.data_locale = StreamAccessor.readUint(fileStream);
                                item.data = StreamAccessor.readBytes(fileStream, (int)(posi.box_size - readSize) - 8);
                                metaItems.Add(item);
                            }
                            break;

                        case BoxType.RootFree:
                            // A root free or skip box is recorded only once a meta header has been
                            // seen, so a free box met before meta is not used by Write.
                            if (null != metaHeader) {
                                boxPositions.Add(posi);
                            }
                            break;

                        case BoxType.Leaf:
                            boxPositions.Add(posi);
                            break;

                        case BoxType.MetaFree:
                            // The sizes of free or skip boxes inside meta are added up here.
                            metaFreeLength += posi.box_size;
                            break;

                        case BoxType.MetaHandler:
                            // Only the first hdlr box's bytes are kept for rewriting, but the
                            // position of each one is recorded.
                            if (null == metaHander) {
                                if (posi.box_size > int.MaxValue) {
                                    throw new InvalidDataException();
                                }
                                fileStream.Position = (long)posi.box_position;
                                metaHander = StreamAccessor.readBytes(fileStream, (int)posi.box_size);
                            }
                            boxPositions.Add(posi);
                            break;

                        case BoxType.Ftyp:
                            // ftyp is major brand, minor version, then four-byte compatible brands
                            // up to the box end.
                            ftyp = new Ftyp();
                            ftyp.brands.Add(StreamAccessor.readString(fileStream, 4, StreamAccessor.EncLatin1));
                            ftyp.version = StreamAccessor.readUint(fileStream);
                            while (fileStream.Position < (long)posiLimit) {
                                ftyp.brands.Add(StreamAccessor.readString(fileStream, 4, StreamAccessor.EncLatin1));
                            }
                            boxPositions.Add(posi);
                            break;
                    }
                    break;
                }
            }

            // Realigns to the box end whether the handler read part of the box, all of it, or
            // none, as with Leaf boxes.
            if (fileStream.Position != (long)posiLimit) {
                fileStream.Seek((long)posiLimit, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Linear search in file order; it returns null when no recorded path matches.
        /// </summary>
        private BoxPosition findBoxPosition(Regex patternPath)
        {
            foreach (BoxPosition pos in boxPositions) {
                Match match = patternPath.Match(pos.box_path);
                if (match.Success) {
                    return pos;
                }
            }
            return null;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat calls, or a finalizer run after Dispose, do nothing.
            if (disposed)
                return;
            disposed = true;

            fileName = null;
            if (null != fileStream) {
                fileStream.Close();
                fileStream = null;
            }
        }

        ~M4ATagEditor()
        {
            // Runs only when Dispose was never called, and still closes the stream.
            Dispose(false);
        }

        public void Dispose()
        {
            // The finalizer is suppressed before cleanup, since Dispose(true) releases everything
            // the finalizer would.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Yields lazily only the parsed MetaItem entries, skipping ReadOnlyMetaItem, so it
        /// reflects the list as it is when enumerated.
        /// </summary>
        public IEnumerable<MetaItem> GetMetaItems()
        {
            foreach (IMetaItem item in metaItems) {
                if (item is MetaItem) {
                    yield return (MetaItem)item;
                }
            }
        }

        /// <summary>
        /// 指定名称のメタ情報
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        public IList<MetaItem> FindMetaItems(params string[] names)
        {
            // Items come back in list order; an item named by a name passed twice is added twice.
            List<MetaItem> metaItems = new List<MetaItem>();
            foreach (MetaItem item in GetMetaItems()) {
                foreach (string name in names) {
                    if (item.Name == name) {
                        metaItems.Add(item);
                    }
                }
            }
            return metaItems;
        }

        public void RemoveMetaItem(IMetaItem item)
        {
            // List.Remove drops only the first equal entry and ignores an item that is not in the
            // list.
            metaItems.Remove(item);
        }
        public void AddMetaItem(IMetaItem item)
        {
            // Appended items are written after all existing ones.
            metaItems.Add(item);
        }

        /// <summary>
        /// 出力
        /// </summary>
        public void Write()
        {
            // moov is required below; the other positions may be null, and each null case takes
            // its own branch.
            BoxPosition posiMoov = findBoxPosition(new Regex(@"^/moov$"));
            BoxPosition posiMvhd = findBoxPosition(new Regex(@"^/moov/mvhd$"));
            BoxPosition posiUdta = findBoxPosition(new Regex(@"^/moov/udta$"));
            BoxPosition posiMeta = findBoxPosition(new Regex(@"^/moov/udta/meta$"));
            BoxPosition posiHdlr = findBoxPosition(new Regex(@"^/moov/udta/meta/hdlr$"));
            BoxPosition posiFree = findBoxPosition(new Regex(@"^/(free|skip)$"));
            BoxPosition posiMdat = findBoxPosition(new Regex(@"^/mdat$"));
            List<BoxPosition> stcoList = boxPositions.FindAll(delegate(BoxPosition b) { return Regex.IsMatch(b.box_path, @"^/moov/trak/mdia/minf/stbl/stco$"); });
            List<BoxPosition> co64List = boxPositions.FindAll(delegate(BoxPosition b) { return Regex.IsMatch(b.box_path, @"^/moov/trak/mdia/minf/stbl/co64$"); });
            long writeSizeDiff = 0;
            byte[] bodyData = null;
            // Builds the new meta box: the kept header, or a fresh 12-byte one with version 0; the
            // kept hdlr, or a default one; then ilst with every item.
            using (MemoryStream s = new MemoryStream()) {
                bool parentBoxExtraSize = false;
                long posiSizeMeta = 0;
                if (null != metaHeader) {
                    // A 20-byte header is the 64-bit size form, whose size field sits at offset 8.
                    if (metaHeader.Length == 20) {
                        parentBoxExtraSize = true;
                    }
                    StreamAccessor.writeBytes(s, metaHeader);
                } else {
                    StreamAccessor.writeInt(s, 0);
                    StreamAccessor.writeString(s, "meta", StreamAccessor.EncLatin1);
                    StreamAccessor.writeInt(s, 0);
                }
                if (null != metaHander) {
                    StreamAccessor.writeBytes(s, metaHander);
                } else {
                    // Default hdlr of 34 bytes: size, type, version and flags, a zero field,
                    // handler type "mdir", 12 zero bytes and 2 name bytes.
                    StreamAccessor.writeInt(s, 34);
                    StreamAccessor.writeString(s, "hdlr", StreamAccessor.EncLatin1);
                    StreamAccessor.writeInt(s, 0);
                    StreamAccessor.writeInt(s, 0);
                    StreamAccessor.writeString(s, "mdir", StreamAccessor.EncLatin1);
                    StreamAccessor.writeInt(s, 0);
                    StreamAccessor.writeInt(s, 0);
                    StreamAccessor.writeInt(s, 0);
                    StreamAccessor.writeBytes(s, new byte[2]);
                }
                s.Flush();
                // Remembers where ilst starts so its size can be patched once all items are
                // written.
                posiSizeMeta = s.Position;
                StreamAccessor.writeInt(s, 0);
                StreamAccessor.writeString(s, "ilst", StreamAccessor.EncLatin1);
                foreach (IMetaItem item in metaItems) {
                    StreamAccessor.writeBytes(s, item.GetILstItem());
                }
                s.Flush();
                // Example: items of 30 and 40 bytes give an ilst size of 8 + 70 = 78.
                long sizeMeta = s.Length - posiSizeMeta;
                s.Seek(posiSizeMeta, SeekOrigin.Begin);
                StreamAccessor.writeInt(s, (uint)sizeMeta);
                s.Flush();
                s.Position = s.Length;
                // sizeCalc is the new meta length without padding, and sizeUdta is the old meta
                // box size, or 0 when there was none.
                long sizeCalc = s.Length;
                long sizeUdta = 0;
                if (null != posiMeta) {
                    sizeUdta = (long)posiMeta.box_size;
                }
                // If the old meta is at least 16 bytes larger, a free box pads the new one to
                // exactly the old size and nothing else moves. Example: old 500 and new 420 give
                // sizeFree 72, an 80-byte free box and a total of 500. Old 500 and new 490 give
                // sizeFree 2, so writeSizeDiff becomes -10.
                long sizeFree = sizeUdta - sizeCalc - 8;
                if (8 <= sizeFree) {
                    StreamAccessor.writeInt(s, (uint)(sizeFree + 8));
                    StreamAccessor.writeString(s, "free", StreamAccessor.EncLatin1);
                    byte[] fillData = new byte[sizeFree];
                    StreamAccessor.writeBytes(s, fillData);
                    s.Flush();
                } else {
                    writeSizeDiff = sizeCalc - sizeUdta;
                }
                // The meta size field is patched last, after any padding is included.
                if (parentBoxExtraSize) {
                    s.Seek(8, SeekOrigin.Begin);
                    StreamAccessor.writeLong(s, (ulong)s.Length);
                } else {
                    s.Seek(0, SeekOrigin.Begin);
                    StreamAccessor.writeInt(s, (uint)s.Length);
                }
                s.Flush();
                s.Close();
                bodyData = s.ToArray();
            }
            // A nonzero difference is added to the size fields of udta and moov in the file. For a
            // negative difference, the cast to ulong wraps around in the addition, so the sizes
            // shrink.
            if (0 != writeSizeDiff) {
                if (null != posiUdta) {
                    posiUdta.box_size += (ulong)writeSizeDiff;
                    if (posiUdta.bExtraSize) {
                        fileStream.Position = (long)posiUdta.box_position + 8;
                        StreamAccessor.writeLong(fileStream, posiUdta.box_size);
                    } else {
                        fileStream.Position = (long)posiUdta.box_position;
                        StreamAccessor.writeInt(fileStream, (uint)posiUdta.box_size);
                    }
                } else {
                    // udtaが存在しない場合、udtaを作成するのでbox全体の増加量を加算するのみ
                    writeSizeDiff += 8;
                }
                posiMoov.box_size += (ulong)writeSizeDiff;
                if (posiMoov.bExtraSize) {
                    fileStream.Position = (long)posiMoov.box_position + 8;
                    StreamAccessor.writeLong(fileStream, posiMoov.box_size);
                } else {
                    fileStream.Position = (long)posiMoov.box_position;
                    StreamAccessor.writeInt(fileStream, (uint)posiMoov.box_size);
                }
                fileStream.Flush();
            }
            // When meta shrank, a recorded root free box grows backward by the shortfall, and the
            // difference becomes 0 so mdat does not move. Example: difference -10 and free at 1000
            // with size 100 give free at 990 with size 110.
            if (writeSizeDiff < 0) {
                ulong fillSize = (ulong)Math.Abs(writeSizeDiff);
                if (null != posiFree) {
                    posiFree.box_position -= fillSize;
                    posiFree.box_size += fillSize;
                    fileStream.Position = (long)posiFree.box_position;
                    StreamAccessor.writeInt(fileStream, (uint)posiFree.box_size);
                    StreamAccessor.writeString(fileStream, "free", StreamAccessor.EncLatin1);
                    byte[] padding = new byte[fillSize];
                    StreamAccessor.writeBytes(fileStream, padding);

                    writeSizeDiff = 0;
                } else {
                    // With no free box, a free box is written over the last fillSize bytes of the
                    // old meta extent when at least 16 bytes are short; writeSizeDiff stays
                    // negative, so the moves below still run.
                    if (16 <= fillSize) {
                        fileStream.Position = (long)(posiMeta.box_position + posiMeta.box_size - fillSize);
                        StreamAccessor.writeInt(fileStream, (uint)fillSize);
                        StreamAccessor.writeString(fileStream, "free", StreamAccessor.EncLatin1);
                        byte[] padding = new byte[fillSize - 8];
                        StreamAccessor.writeBytes(fileStream, padding);
                    }
                }
                fileStream.Flush();
            }
            // Keeps the original growth, because writeSizeDiff is reduced below and the free
            // header rewrite later depends on the growth.
            long sizeGrowth = writeSizeDiff;
            if (writeSizeDiff > 0) {
                // サイズ増
                // freeを縮小して増大量を吸収
                long incSize = Math.Abs(writeSizeDiff);
                // Growth: the root free box gives up bytes from its front but keeps at least 16,
                // and only the rest of the growth moves mdat. The free box starts where the grown
                // moov ends; its header is written after mdat has moved, as it may lie on bytes
                // that are still to be moved.
                if (null != posiFree) {
                    // Example: growth 40 with a free box of 100 gives extendSize 40, free size 60
                    // and 0 left to move. Growth 120 gives extendSize 84, free size 16 and 36 left
                    // for mdat.
                    long extendSize = Math.Max(0, Math.Min((long)posiFree.box_size - 16, incSize));
                    posiFree.box_position += (ulong)incSize;
                    posiFree.box_size -= (ulong)extendSize;
                    writeSizeDiff -= extendSize;
                }
            }
            // moov after mdat (moov at the end of the file): mdat and the chunk offsets stay; the
            // file end moves with moov instead.
            if (writeSizeDiff != 0 && null != posiMdat && posiMdat.box_position < posiMoov.box_position) {
                if (writeSizeDiff < 0) {
                    // Moov is shrinking at the end of the file, so the file is cut by the
                    // shortfall.
                    fileStream.SetLength(fileStream.Length + writeSizeDiff);
                }
                writeSizeDiff = 0;
            }
            // mdat is about to move by writeSizeDiff, so each chunk offset in every stco and co64
            // table is shifted by the same amount.
            if (writeSizeDiff != 0) {
                foreach (BoxPosition posiStco in stcoList) {
                    // 12 bytes skip size, type, version and flags to reach the entry count; a
                    // 64-bit size header adds 8 more.
                    fileStream.Position = (long)posiStco.box_position + 12;
                    if (posiStco.bExtraSize) {
                        fileStream.Position += 8;
                    }
                    uint count = StreamAccessor.readUint(fileStream);
                    for (uint i = 0; i < count; ++i) {
                        // Each 32-bit offset is read, the stream steps back 4 bytes, and the
                        // offset plus the difference is written over it.
                        int val = (int)StreamAccessor.readUint(fileStream);
                        fileStream.Position -= 4;
                        StreamAccessor.writeInt(fileStream, (uint)(val + writeSizeDiff));
                    }
                    fileStream.Flush();
                }
                foreach (BoxPosition posiCo64 in co64List) {
                    fileStream.Position = (long)posiCo64.box_position + 12;
                    if (posiCo64.bExtraSize) {
                        fileStream.Position += 8;
                    }
                    uint count = StreamAccessor.readUint(fileStream);
                    for (uint i = 0; i < count; ++i) {
                        // Same as above with 64-bit offsets and an 8-byte step back.
                        long val = (long)StreamAccessor.readULong(fileStream);
                        fileStream.Position -= 8;
                        StreamAccessor.writeLong(fileStream, (ulong)(val + writeSizeDiff));
                    }
                    fileStream.Flush();
                }
                // Shrink: mdat is copied toward the start in 4096-byte chunks, front to back,
                // which is sound because the destination lies before the source. The file is then
                // cut. Example: mdat at 2000 with difference -16 lands at 1984, and the file loses
                // 16 bytes.
                if (writeSizeDiff < 0) {
                    // サイズ減
                    long writeSizeMove = Math.Abs(writeSizeDiff);
                    const int bufferSize = 4096;
                    byte[] buffer = new byte[bufferSize];
                    long readPosi = (long)posiMdat.box_position;
                    long hwritePosi = readPosi - writeSizeMove;
                    long readLeft = (long)posiMdat.box_size;
                    while (0 < readLeft) {
                        // 読み込みサイズ
                        int readSize = (int)Math.Min(buffer.Length, readLeft);
                        fileStream.Position = readPosi;
                        int read_result = fileStream.Read(buffer, 0, readSize);
                        fileStream.Position = hwritePosi;
                        fileStream.Write(buffer, 0, read_result);
                        readPosi += read_result;
                        hwritePosi += read_result;
                        readLeft -= read_result;
                    }
                    fileStream.SetLength(fileStream.Length - writeSizeMove);
                    fileStream.Flush();
                } else {
                    // サイズ増
                    long writeSizeMove = Math.Abs(writeSizeDiff);
                    const int bufferSize = 4096;
                    byte[] buffer = new byte[bufferSize];
                    long readPosi = (long)posiMdat.box_position + (long)posiMdat.box_size;
                    long hwritePosi = readPosi + writeSizeDiff;
                    long readLeft = (long)posiMdat.box_size;
                    fileStream.SetLength(fileStream.Length + writeSizeMove);
                    while (0 < readLeft) {
                        // 読み込みサイズ
                        int readSize = (int)Math.Min(buffer.Length, readLeft);
                        readPosi -= readSize;
                        hwritePosi -= readSize;
                        fileStream.Position = readPosi;
                        int readResult = fileStream.Read(buffer, 0, readSize);
                        if (readSize != readResult) {
                            throw new EndOfStreamException();
                        }
                        fileStream.Position = hwritePosi;
                        fileStream.Write(buffer, 0, readResult);
                        readLeft -= readResult;
                    }
                    fileStream.Flush();
                }
            }
            // The shifted free box header is written only now, after mdat moved, as noted above.
            if (null != posiFree && 0 < sizeGrowth) {
                fileStream.Position = (long)posiFree.box_position;
                StreamAccessor.writeInt(fileStream, (uint)posiFree.box_size);
                StreamAccessor.writeString(fileStream, "free", StreamAccessor.EncLatin1);
                fileStream.Flush();
            }
            // The new udta fills the last 8 + body bytes of the
            // grown moov, with the meta body written right after its header.
            if (null == posiUdta) {
                posiUdta = new BoxPosition();
                posiUdta.box_type = "udta";
                posiUdta.box_path = "/moov/udta";
                posiUdta.box_size = 8 + (ulong)bodyData.Length;
                posiUdta.bExtraSize = false;
                posiUdta.box_position = posiMoov.box_position + posiMoov.box_size;
                posiUdta.box_position -= posiUdta.box_size;
                fileStream.Position = (long)posiUdta.box_position;
                StreamAccessor.writeInt(fileStream, (uint)posiUdta.box_size);
                StreamAccessor.writeString(fileStream, posiUdta.box_type, StreamAccessor.EncLatin1);
                writeSizeDiff -= 8;
            }
            {
                // The body goes where the old meta began, or at the end of the newly created udta.
                long positionWriteBody = 0;
                if (null != posiMeta) {
                    positionWriteBody = (long)posiMeta.box_position;
                } else {
                    positionWriteBody = (long)(posiUdta.box_position + posiUdta.box_size) - bodyData.Length;
                }
                // Offset 0 is where the first box of the file starts, so the meta body can never
                // belong there.
                if (positionWriteBody == 0) {
                    throw new Exception("ファイル不正");
                }
                fileStream.Position = positionWriteBody;
                StreamAccessor.writeBytes(fileStream, bodyData);
                fileStream.Flush();
            }
            if (null != posiMvhd) {
                // MP4 times count seconds from 1904-01-01 UTC.
                DateTime epoch = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                TimeSpan ts = DateTime.UtcNow - epoch;
                long sec = (long)ts.TotalSeconds;
                fileStream.Position = (long)posiMvhd.box_position + 8;
                if (posiMvhd.bExtraSize) {
                    fileStream.Position += 8;
                }
                // The first byte of mvhd's version and flags chooses the field width. Version 1
                // skips a 64-bit creation time and writes a 64-bit modification time; version 0
                // does the same with 32-bit fields.
                byte[] version = StreamAccessor.readBytes(fileStream, 4);
                if (version[0] == 1) {
                    fileStream.Position += 8;
                    StreamAccessor.writeLong(fileStream, (ulong)sec);
                } else {
                    fileStream.Position += 4;
                    StreamAccessor.writeInt(fileStream, (uint)sec);
                }
                fileStream.Flush();
            }
        }
        
        /// <summary>
        /// テキスト情報の設定
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetText(string name, string value)
        {
            // An empty value removes every item with this name. Any other value keeps the first
            // match, removes its duplicates, or appends a new item, then stores the text in it.
            IList<MetaItem> items = FindMetaItems(name);
            if (value != string.Empty) {
                MetaItem item = null;
                if (0 < items.Count) {
                    item = items[0];
                    // 重複分を削除
                    for (int i = 1; i < items.Count; ++i) {
                        RemoveMetaItem(items[i]);
                    }
                } else {
                    item = new MetaItem(name);
                    AddMetaItem(item);
                }
                item.SetString(value);
            } else {
                foreach (MetaItem item in items) {
                    RemoveMetaItem(item);
                }
            }
        }

        /// <summary>
        /// テキスト情報の取得
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetText(string name)
        {
            // Returns the first match's text, or "" when there is none.
            IList<MetaItem> items = FindMetaItems(name);
            if (0 < items.Count) {
                return items[0].GetString();
            } else {
                return "";
            }
        }

        /// <summary>
        /// 曲順の設定
        /// </summary>
        /// <param name="value"></param>
        public void SetTrackNumber(int value)
        {
            // Zero removes every trkn item; any other value is stored in the first trkn item,
            // created if needed, with duplicates removed.
            string name = "trkn";
            IList<MetaItem> items = FindMetaItems(name);
            if (value != 0) {
                MetaItem item = null;
                if (0 < items.Count) {
                    item = items[0];
                    // 重複分を削除
                    for (int i = 1; i < items.Count; ++i) {
                        RemoveMetaItem(items[i]);
                    }
                } else {
                    item = new MetaItem(name);
                    AddMetaItem(item);
                }
                using (MemoryStream s = new MemoryStream()) {
                    // Stored as four short values: zero, the track number, then two zeros.
                    StreamAccessor.writeInt(s, (short)0);
                    StreamAccessor.writeInt(s, (short)value);
                    StreamAccessor.writeInt(s, (short)0);
                    StreamAccessor.writeInt(s, (short)0);
                    s.Flush();
                    s.Close();
                    item.data_type = 0;
                    item.data = s.ToArray();
                }
            } else {
                foreach (MetaItem item in items) {
                    RemoveMetaItem(item);
                }
            }
        }

        /// <summary>
        /// 曲順の取得
        /// </summary>
        /// <returns></returns>
        public int GetTrackNumber()
        {
            string name = "trkn";
            IList<MetaItem> items = FindMetaItems(name);
            if (0 < items.Count) {
                // Bytes 2 and 3 are read as the high and low byte. Example: 00 00 01 02 gives 1 *
                // 256 + 2 = 258.
                return items[0].data[2] * 256 + items[0].data[3];
            }
            return 0;
        }

        /// <summary>
        /// ftypのブランド存在チェック
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        public bool FindType(params string[] types)
        {
            // Returns false when no ftyp was parsed; otherwise true if any given name equals the
            // major brand or a compatible brand.
            if (null == ftyp) {
                return false;
            }
            foreach (string t in types) {
                if (ftyp.brands.Contains(t)) {
                    return true;
                }
            }
            return false;
        }
    }
}
