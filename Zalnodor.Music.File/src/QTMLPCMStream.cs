using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Zalnodor.Music.File
{
	/// 
	/// Usage:
	/// using (Stream stream = new QTMLPCMStream("file://255255511639.aac"))
	/// using (AsioChannel ch = ?? )
	/// {
	///   byte* buffer    = ??
	///   int buffer_size = ??
	///   while (0 < stream.Read(buffer, 0, buffer_size))
	///   {
	///     ch.Write(buffer, buffer_size);
	///   }
	/// }
	/// 

	internal class QTMLPCMStream : Stream, IDisposable
	{
		/// <summary>
		/// Two wrappers allow at most two streams at once; each stream holds its wrapper's monitor
		/// until disposed.
		/// </summary>
		internal static QTMLWrapper[] _qtmlWrappers =
		{
		  new QTMLWrapper(),
		  new QTMLWrapper()
		};

		IEnumerator<byte[]> _Enum;

		byte[] _Buf = new byte[0];
		MemoryStream _Steram;
		string _Url;
		int _Position;
		QTMLWrapper _qtml = null;

		public QTMLPCMStream(string url)
		{
			foreach (QTMLWrapper wrapper in _qtmlWrappers)
			{
				// TryEnter claims a free wrapper without blocking; if both are held or
				// uninitialized the constructor throws.
				if ((wrapper.Initialized) && (Monitor.TryEnter(wrapper)))
				{
					_qtml = wrapper;
					break;
				}
			}

			if (_qtml == null)
			{
				throw new InvalidOperationException("QTML not found.");
			}

			_Url = url;
			try
			{
				_Enum = _qtml.Extract(url).GetEnumerator();
				_Position = 0;

				// Empty chunks are skipped so the first buffer holds data; if none has data the stream
				// starts empty.
				while (_Enum.MoveNext())
				{
					if (0 < _Enum.Current.Length)
					{
						// The chunk is cloned because the enumerator may reuse its array.
						_Buf = (byte[])_Enum.Current.Clone();
						break;
					}
				}
			}
			catch
			{
				Monitor.Exit(_qtml);
				throw;
			}

			_Steram = new MemoryStream(_Buf);
		}

		//
		// 読み込みをサポートするかどうか
		//
		public override bool CanRead
		{
			get { return true; }
		}

		//
		// シークをサポートするかどうか
		//
		public override bool CanSeek
		{
			get { return false; }
		}

		//
		// 書き込みをサポートするかどうか
		//
		public override bool CanWrite
		{
			get { return false; }
		}

		//
		// すべての内部バッファをフラッシュし、バッファに入っているデータを作成デバイスに書き込む
		//
		public override void Flush()
		{
			throw new NotSupportedException();
		}

		//
		// このPCMストリームの先頭から終端までの長さ(byte数)
		//
		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		//
		// このPCMストリームの現在の位置(byte位置)
		//
		public override long Position
		{
			get
			{
				return _Position;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		//
		// このPCMストリームからバイトのブロックを読み取り、データをバッファに
		// 書き込む(このストリームの最終データを越えて、バイトを読み取る事はできない)
		//
		//		buffer	: ターゲットとなるバッファ
		//		offset	: ターゲットとなるバッファのoffset
		//		count	: ターゲットとなるバッファの終端
		//
		//		戻り値	: バッファに読み込まれたバイト
		//
		public override int Read(byte[] buffer, int offset, int count)
		{
			int read = 0;
			int read_once = 0;

			// ストリームからデータを取り出そうとする
			read_once = _Steram.Read(buffer, offset, count);
			read += read_once;
			_Position += read_once;

			//
			// 取り出しきれなかった場合
			//

			while (read < count)
			{
				// 次のエンティティに移動する
				bool rt = true;
				// Advance to the next non-empty chunk; empty ones would never make progress.
				while (rt = _Enum.MoveNext())
				{
					if (0 < _Enum.Current.Length)
					{
						break;
					}
				}

				// エンティティがもうない場合
				if (rt == false)
				{
					// At the end of the data this returns the bytes already copied in this call,
					// or 0 if there were none.
					return read;
				}

				// ストリームを更新する
				_Buf = (byte[])_Enum.Current.Clone();
				_Steram = new MemoryStream(_Buf);

				// データを取り出そうとする
				read_once = _Steram.Read(buffer, offset + read, count - read);
				read += read_once;
				_Position += read_once;
			}

			//
			// 取り出せた場合
			//

			return read;
		}

		//
		// このPCMストリーム内の位置を、指定された値に設定する
		//
		//		offset	: ターゲットとなるオフセットのバイト位置
		//		origin	: origin次第で異なる
		//
		//		戻り値	: this.Position
		//
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		//
		// このPCMストリームの長さを、指定された値に設定する
		//
		//		value	: this.Lengthに設定する長さ
		//
		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		//
		// このPCMストリームにバイトのブロックを書き込み、書き込まれたデータを除く
		// ストリーム内の現在位置からストリーム位置を進める(書き込み非サポート)
		//
		//		buffer	: ターゲットとなるバッファ
		//		offset	: ターゲットとなるバッファのoffset
		//		count	: ターゲットとなるバッファの終端
		//
		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		//
		// このPCMストリームのリソースの解放
		//
		void IDisposable.Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool bDisposed = false;

		protected override void Dispose(bool disposing)
		{
			if (bDisposed == false)
			{
				if (disposing)
				{
					// Dispose managed resources.
					Monitor.Exit(_qtml);

					_Enum.Dispose();
					_Enum = null;
				}
			}
			// Set outside the check so repeated Dispose calls do nothing.
			bDisposed = true;
		}
	}
}
