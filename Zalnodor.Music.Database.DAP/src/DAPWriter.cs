/*
 * Wraps a BinaryWriter over a caller's stream to write little-endian 16- and 32-bit integers,
 * null-terminated UTF-16 strings, zero padding and raw bytes, and to read or set the stream
 * position. close() closes the writer and Dispose() disposes the underlying stream; each sets _bw
 * to null, so any write or Position access afterwards throws.
 */
using System;
using System.Text;

using System.IO;

namespace Zalnodor.Music.Database.DAP{
	/// <summary>
	/// DAP用バイナリライターです。
	/// 必要なものしか実装されていません。
	/// </summary>
	internal class DAPWriter : IDisposable{
		protected BinaryWriter _bw;

		/// <summary>
		/// Streamを出力先にしてインスタンスを初期化します。
		/// </summary>
		public DAPWriter(Stream output){
			// Encoding.Unicode is UTF-16LE, so the (char)0 terminator in writeSZ takes two bytes.
			_bw=new BinaryWriter(output, Encoding.Unicode);
		}

		public void flush(){
			_bw.Flush();
		}

		public void close(){
			if(_bw!=null){
				_bw.Close();
				_bw=null;
			}
		}

		/// <summary>
		/// 現在のストリーム内のバイト位置を取得または設定します。
		/// </summary>
		public long Position{
			get { return _bw.BaseStream.Position; }
			set { _bw.BaseStream.Position=value; }
		}

		/// <summary>
		/// 現在のバイト位置をintで取得します。
		/// </summary>
		public int getCurrentPos(){
			return (int)Position;
		}

		//////////////////////////////////
		// 数値の書き込み
		//////////////////////////////////

		/// <summary>
		/// 32bit符号なし整数を書き込みます。
		/// </summary>
		public void writeDWORD(UInt32 dw){
			_bw.Write(dw);
		}

		/// <summary>
		/// 32bit整数を書き込みます。
		/// </summary>
		public void writeDWORD(Int32 dw){
			// The unchecked cast keeps the bit pattern, so -1 is written as 0xFFFFFFFF; writeWORD
			// does the same with 16 bits.
			writeDWORD(unchecked((UInt32)dw));
		}

		/// <summary>
		/// 16bit符号なし整数を書き込みます。
		/// </summary>
		public void writeWORD(UInt16 w){
			_bw.Write(w);
		}

		/// <summary>
		/// 16bit整数を書き込みます。
		/// </summary>
		public void writeWORD(int w){
			writeWORD(unchecked((UInt16)w));
		}

		//////////////////////////////////
		// 文字列系
		//////////////////////////////////

		/// <summary>
		/// nullで終端したunicode文字列を書き込みます。
		/// </summary>
		public void writeSZ(string s){
			// Each char goes out as its raw code unit, so "ab" becomes bytes 61 00 62 00 00 00,
			// terminator included.
			foreach(char ch in s.ToCharArray())
			{
				_bw.Write((UInt16)ch);
			}
			_bw.Write((char)0);
		}

		/// <summary>
		/// nullで埋めた文字列領域を作成します。
		/// </summary>
		public void writeNULL(int len){
			// len counts bytes, not characters.
			byte[] arNull=new byte[len];
			arNull.Initialize();
			_bw.Write(arNull);
		}

		/// <summary>
		/// 符号なし整数の配列を書き込みます。
		/// </summary>
		public void writeDWORDs(UInt32[] dws){
			foreach(UInt32 dw in dws){
				writeDWORD(dw);
			}
		}

		/// <summary>
		/// バイト配列を書き込みます。
		/// </summary>
		public void writeBytes(byte[] buf){
			_bw.Write(buf);
		}

		#region IDisposable メンバ

		public void Dispose()
		{
			if(_bw!=null){
				_bw.BaseStream.Dispose();
				_bw=null;
			}
		}

		#endregion
	}
}
