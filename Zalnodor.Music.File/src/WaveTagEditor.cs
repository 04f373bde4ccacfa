/*
 * Reads a RIFF WAVE file's fmt, data and LIST/INFO chunks, exposes PCM format figures and duration
 * through waveInfo, and rewrites the INFO text items in place. The constructor parses the file
 * once and records where the LIST chunk sits and how long it is. GetMetaItems and SetMetaItems
 * hand out and take in copies of the item dictionary. Write rebuilds the LIST chunk from those
 * items, resizes the file region it occupies and patches the RIFF size. Only format 1 (PCM) is
 * accepted, and parse failures surface as MusicFileException.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

using Zalnodor.Utility;
using Zalnodor.Music.Types;

namespace Zalnodor.Music.File {

	class WaveTagEditor : IDisposable {
		/// <summary>
		/// waveファイル
		/// </summary>
		private string fileName;
		/// <summary>
		/// Byte offset of the LIST chunk's header, or -1 when the file has none; in that case Write
		/// uses 12, just past the RIFF/WAVE header.
		/// </summary>
		private long posList = -1;
		/// <summary>
		/// Length of the whole LIST chunk including its 8-byte ID and size header, or 0 when there
		/// is none. Write uses it to know how many bytes to replace.
		/// </summary>
		private int sizeList;
		public struct WaveInfo {
			public int SAMPLE_CH;
			public int SAMPLE_RATE;
			public int nAvgBytesPerSec;
			public int BIT_RATE;
			public int SAMPLE_BIT;
			public int DURATION;
			public double FINE_DURATION;
		}
		/// <summary>
		/// A clone is needed because Encoding.Default is read-only. The clone's '?' fallbacks
		/// replace undecodable bytes instead of throwing.
		/// </summary>
		private readonly Encoding encoding = (Encoding)Encoding.Default.Clone();
		public readonly WaveInfo waveInfo;
		private Dictionary<string, string> items = new Dictionary<string, string>();

		public WaveTagEditor(string fileName) {
			this.encoding.DecoderFallback = new DecoderReplacementFallback("?");
			this.encoding.EncoderFallback = new EncoderReplacementFallback("?");
			this.fileName = fileName;

			items.Clear();
			posList = -1;
			sizeList = 0;
			waveInfo = new WaveInfo();

			try {
				using (BinaryReader r = new BinaryReader(System.IO.File.OpenRead(fileName), Encoding.ASCII)) {
					if (new string(r.ReadChars(4)) != "RIFF") {
						throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "File is not RIFF.");
					}
					int sizeRIFF = r.ReadInt32();
					long endRIFF = r.BaseStream.Position + sizeRIFF;
					if (new string(r.ReadChars(4)) != "WAVE") {
						throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "File is not WAVE.");
					}

					bool hasFmt = false;
					bool hasData = false;
					bool hasList = false;
					// Stops at the RIFF end or once all three chunks are found. A repeat of an
					// already-found chunk type is skipped.
					while (r.BaseStream.Position < endRIFF && (!hasFmt || !hasData || !hasList)) {
						long posChunk = r.BaseStream.Position;
						string chunkID = new string(r.ReadChars(4));
						int chunkSize = r.ReadInt32();
						if (chunkSize < 0) {
							throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "Invalid chunk size.");
						}
						// Every branch ends with a seek to endChunk, plus one byte for an odd
						// size. How much a branch reads therefore never shifts the next chunk,
						// including a LIST whose type is not INFO.
						long endChunk = r.BaseStream.Position + chunkSize;
						if (!hasList && chunkID == "LIST" && "INFO" == new string(r.ReadChars(4))) {
							hasList = true;
							this.posList = posChunk;
							// The 8-byte header is added so the size covers the whole chunk from
							// posChunk.
							this.sizeList = chunkSize + 8;
							while (r.BaseStream.Position < endChunk) {
								string subID = new string(r.ReadChars(4));
								int subSize = r.ReadInt32();
								// A sub-chunk claiming more bytes than remain in the stream is
								// treated as truncation.
								if (subSize < 0 || r.BaseStream.Length - r.BaseStream.Position < subSize) {
									throw new EndOfStreamException();
								}
								byte[] byteValue = r.ReadBytes(subSize);
								// The first value for a repeated ID wins.
								if (!items.ContainsKey(subID)) {
									try {
										string stringValue = encoding.GetString(byteValue);
										items.Add(subID, stringValue.FromSZ());
									} catch (DecoderFallbackException) {
										items.Add(subID, "?");
									}
								}
								// Values are padded to even length, but the stored size excludes
								// the pad byte.
								if (subSize % 2 != 0) {
									r.BaseStream.Position += 1;
								}
							}
						} else if (!hasFmt && chunkID == "fmt ") {
							hasFmt = true;
							if (chunkSize < 12) {
								throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "Invalid fmt .");
							}
							int formatID = r.ReadInt16();
							if (formatID != 1) {
								throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "File is not PCM.");
							}
							waveInfo.SAMPLE_CH = r.ReadInt16();
							waveInfo.SAMPLE_RATE = r.ReadInt32();
							waveInfo.nAvgBytesPerSec = r.ReadInt32();
							if (waveInfo.SAMPLE_CH <= 0 || waveInfo.SAMPLE_RATE <= 0) {
								throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "Invalid fmt .");
							}
							waveInfo.BIT_RATE = waveInfo.nAvgBytesPerSec * 8;
							// Derived from the average byte rate: 44100 Hz stereo at 176400
							// bytes/s gives BIT_RATE 1411200 and SAMPLE_BIT 1411200 / 44100 / 2 =
							// 16.
							waveInfo.SAMPLE_BIT = waveInfo.BIT_RATE / waveInfo.SAMPLE_RATE / waveInfo.SAMPLE_CH;
						} else if (!hasData && chunkID == "data") {
							hasData = true;
							// Duration needs the fmt values, so a data chunk that comes before fmt
							// is rejected.
							if (!hasFmt) {
								throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "Invalid fmt .");
							}
							// Integer division by 8 makes this 0 below 8 bits per sample, which is
							// rejected. In the 16-bit stereo example, 176400 bytes/s and a
							// 1764000-byte data chunk give DURATION 10 and FINE_DURATION 10.0.
							long bytesPerSec = (long)waveInfo.SAMPLE_RATE * waveInfo.SAMPLE_CH * (waveInfo.SAMPLE_BIT / 8);
							if (bytesPerSec <= 0) {
								throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "Invalid fmt .");
							}
							waveInfo.FINE_DURATION = chunkSize / (((double)waveInfo.SAMPLE_RATE * waveInfo.SAMPLE_CH * (waveInfo.SAMPLE_BIT / 8d)));
							waveInfo.DURATION = (int)(chunkSize / bytesPerSec);
						}
						long posNext = endChunk;
						if (chunkSize % 2 != 0) posNext++;
						r.BaseStream.Seek(posNext, SeekOrigin.Begin);
					} // while
					// Reading past the stream end also throws EndOfStreamException, so both cases
					// reach the catch below and become MusicFileException.
					if (!hasFmt || !hasData) {
						throw new EndOfStreamException();
					}
				} // using
			} catch (EndOfStreamException) {
				throw new MusicFileException(fileName, MusicFileException.ErrorType.CannotSupportFileType, "End of stream.");
			}
			
		}

		public IDictionary<string, string> GetMetaItems() {
			Dictionary<string, string> newItems = new Dictionary<string, string>(items);
			return newItems;
		}
		public void SetMetaItems(IDictionary<string, string> items) {
			this.items = new Dictionary<string, string>(items);
		}
		public void Write() {
			byte[] newList = new byte[0];
			using (MemoryStream mem = new MemoryStream()) {
				BinaryWriter writer = new BinaryWriter(mem, Encoding.ASCII);
				foreach (string subID in items.Keys) {
					byte[] strID = encoding.GetBytes(subID);
					byte[] strValue = null;
					try {
						// Each value is stored with a NUL terminator, and the written size counts
						// it. Example: "Song" becomes 5 bytes plus 1 pad byte, so the sub-chunk
						// takes 4 + 4 + 5 + 1 = 14 bytes.
						strValue = Encoding.Default.GetBytes(items[subID] + "\0");
					} catch (DecoderFallbackException) {
						strValue = Encoding.Default.GetBytes("?" + "\0");
					}
					writer.Write(strID);
					writer.Write(strValue.Length);
					writer.Write(strValue);
					if (strValue.Length % 2 != 0) {
						writer.Write((byte)0);
					}
				}
				writer.Flush();
				newList = mem.ToArray();
			}

			// With no items nothing is wrapped, so the old LIST chunk is removed entirely rather
			// than left empty. Otherwise the header adds 12 bytes: the 14-byte example becomes a
			// 26-byte chunk whose size field holds 18.
			if (0 < newList.Length) {
				using (System.IO.MemoryStream mem = new MemoryStream()) {
					BinaryWriter writer = new BinaryWriter(mem, Encoding.ASCII);
					writer.Write("LIST".ToCharArray());
					writer.Write(4 + newList.Length);
					writer.Write("INFO".ToCharArray());
					writer.Write(newList);
					writer.Flush();
					newList = mem.ToArray();
				}
			}
			if (posList < 0) posList = 12;

			// A positive difference means the file grows and a negative one means it shrinks. The
			// RIFF size at offset 4 is adjusted by the same amount before the region is resized.
			int newSizeList = newList.Length - sizeList;
			using (Stream stream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) {
				if (newSizeList != 0) {
					BinaryReader reader = new BinaryReader(stream);
					BinaryWriter writer = new BinaryWriter(stream);
					stream.Position = 4;
					int RIFFsize = reader.ReadInt32() + newSizeList;
					stream.Position = 4;
					writer.Write(RIFFsize);
				}
				// Growth goes in at the old chunk's end and shrinkage comes off its tail, so the
				// region from posList ends up newList.Length bytes long before it is overwritten.
				// Example: replacing a 40-byte chunk at 36 with 30 bytes deletes 10 bytes at 66.
				if (0 < newSizeList) {
					StreamUtility.Insert(stream, posList + sizeList, newSizeList);
				} else if (newSizeList < 0) {
					int oldSizeList = Math.Abs(newSizeList);
					StreamUtility.Delete(stream, posList + sizeList - oldSizeList, oldSizeList);
				}
				if (0 < newList.Length) {
					stream.Position = posList;
					stream.Write(newList, 0, newList.Length);
				}
				stream.Flush();
				// Keeps sizeList matching the file so that a later Write replaces the right number
				// of bytes.
				this.sizeList = newList.Length;
			}
		}
		//=========================================================================
#region IDisposable メンバ
		/// <summary>
		/// このオブジェクトが破棄済みかどうか
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// ファイナライザ
		/// </summary>
		~WaveTagEditor() {
			// ファイナライザから呼ばれる
			Dispose(false);
		}
		/// <summary>
		/// 離
		/// </summary>
		public void Dispose() {
			// Disposeから呼ばれる
			GC.SuppressFinalize(this); // ファイナライザ抑止
			Dispose(true);
		}

		/// <summary>
		/// DISPOSE
		/// </summary>
		/// <param name="disposing">Disposeから呼ばれたのならば true</param>
		protected virtual void Dispose(bool disposing) {
			// Guards against a second call. Only the file name is released, because no stream
			// stays open between calls.
			if (disposed) {
				// 既に Dispose されている
				return;
			}
			// 破棄

			// フラグを立てる
			disposed = true;
			// リソースの開放
			fileName = null;
		}
#endregion
	}
}
