/*
 * Supplies the shared database provider factory and builds database objects through
 * MasterDBObject3: a song database, a USB-device database opened from a device's file, or a
 * temporary one with no file. The factory is created lazily and cached in _fact, and assigning
 * ProviderName clears that cache so the next GetProviderFactory call builds it again.
 * OpenUSBDatabase resolves the device's managed path to a real path and clears a read-only flag on
 * the file before opening it. When forceCreate is set and opening reports a missing file, it
 * creates the folder and the database, then opens it.
 */
using System;
using System.Data.Common;
using Zalnodor.Utility;
using Zalnodor.Music.Types;
using Zalnodor.Music.File;
using System.IO;

namespace Zalnodor.Music.Database {
	/// <summary>
	/// オブジェクトビルダ
	/// </summary>
	public static class DatabaseObjectBuilder {

		#region ■プロバイダファクトリの管理■

		/// <summary>
		/// プロバイダ名
		/// </summary>
		static public string ProviderName {
			get { return _providerName; }
			set {
				_providerName = value;
				_fact = null;
			}
		}

		static string _providerName = "System.Data.SQLite";
		static DbProviderFactory _fact;

		private static void _InitProvider() {
				if (_fact == null) {
					_fact = new System.Data.SQLite.SQLiteFactory();
				}

			if (_fact == null) {
				throw new InvalidProviderException( _providerName );
			}
		}

		public static DbProviderFactory GetProviderFactory() {
			_InitProvider( );
			return _fact;
		}
		#endregion

		/// <summary>
		/// 新しい曲データベースを取得する。
		/// </summary>
		/// <returns>曲データベース</returns>
		public static IMasterDatabase2 CreateMasterDBObject2() {
			return MasterDBObject3.Create();
		}



		/// <summary>
		/// 指定したターゲットデバイスに対応するdatabaseのクラスを作る
		/// </summary>
		/// <param name="dev">Targetへのパスを含むターゲットデバイスオブジェクト</param>
		/// <param name="forceCreate">ファイルがなかったときに強制的に作成する場合にtrueを設定する</param>
		/// <returns>開かれたターゲットデバイス</returns>
		public static IUSBDatabase2 OpenUSBDatabase(ITargetDevice dev, bool forceCreate) {
			ManagedPathContext ctx = ManagedPathContext.Create();

			IUSBDatabase2 usbDB = MasterDBObject3.CreateUSBDB(); 
			((MasterDBObject3)usbDB)._usbTarget = dev;
			String path = ctx.GetRealPath2(dev.DatabaseFile);
			if (path == "") {
				//ドライブが置換できなくて存在しないことを意味する。
				throw new MusicDatabaseException(dev.DatabaseFile.ManagedPath, MusicDatabaseException.ErrorType.DatabaseOpenError);
			}
			try {
				// A missing file is left to OpenDatabase, whose not-found error leads to the create branch below.
				FileAttributes attr = System.IO.File.Exists(path) ? System.IO.File.GetAttributes(path) : 0;
				// If the file exists and is read-only, XOR removes just that flag and the
				// attributes are written back so the database can be written; a missing file gives
				// 0 and skips this.
				if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
					attr ^= FileAttributes.ReadOnly;
					System.IO.File.SetAttributes(path, attr);
				}
				usbDB.OpenDatabase(path);
			}
			catch (MusicDatabaseException ex) {
				if (!forceCreate) throw;				//強制作成モードではないのでそのまま例外を再発生
				if (ex.errorType == MusicDatabaseException.ErrorType.DatabaseFileNotFound) {
					try {
						// Directory.CreateDirectory also creates any missing parent folders and
						// does nothing when the folder already exists.
						Directory.CreateDirectory(Path.GetDirectoryName(path));
						// If creating or reopening fails, the error is rethrown as
						// DatabaseOpenError, with the original kept as the inner exception.
						usbDB.CreateDatabase(path);
						usbDB.OpenDatabase(path);
					}
					catch (Exception ex2) {
						//例外Typeを変更して再発生
						throw new MusicDatabaseException(dev.DatabaseFile.ManagedPath, MusicDatabaseException.ErrorType.DatabaseOpenError, ex2.Message, ex2);
					}
				}
				else {
					throw;				//ファイルはあるが開けないのでそのまま例外を再発生
				}
			}

			return usbDB;
		}

		public static IUSBDatabase2 CreateTmpUSBDatabase() {
			MasterDBObject3 tmp = (MasterDBObject3)MasterDBObject3.CreateUSBDB();
			tmp.OpenMemoryDatabase();
			return tmp;
		}

	}


}
