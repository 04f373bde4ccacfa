/*
 * Gives tests direct access to the table objects inside a MasterDBObject3, chosen by table name.
 * Both methods return null when the database is not a MasterDBObject3 or when the name matches
 * none of the listed tables, and both throw for T_SONG_TARGET. GetTable returns the accessor's
 * Table, which is filled from the database on first access; GetAdapter returns the accessor's
 * adapter.
 */
using System;
using System.Data;
using System.Data.Common;
using Zalnodor.Music.File;
using Zalnodor.Music.Types;

namespace Zalnodor.Music.Database {
	/// <summary>
	/// テスト用アクセスユーティリティクラス
	/// </summary>
	public static class _MasterDatabaseAccessor2 {
		/// <summary>
		/// テスト向けにテーブルを返します
		/// </summary>
		public static DataTable GetTable(IMasterDatabase2 db, string tableName) {
			MasterDBObject3 mdb = db as MasterDBObject3;
			if (mdb == null) return null;

			if(tableName == "T_SONG_MASTER") {
				return mdb._T_SONG_MASTER.Table;
			}
			if(tableName == "T_SONG_TARGET") {
				throw new InvalidOperationException("T_SONG_TARGETは廃止しました");
			}
			if(tableName == "T_PLAYLIST") {
				return mdb.T_PLAYLIST.Table;
			}
			if(tableName == "T_PLAYLIST_SONG") {
				return mdb.T_PLAYLIST_SONG.Table;
			}
			if(tableName == "T_SONGATT") {
				return mdb.T_SONGATT.Table;
			}
			if(tableName == "T_TARGET") {
				return mdb.T_TARGET.Table;
			}
			if(tableName == "T_DBATT") {
				return mdb.T_DBATT.Table;
			}
			if(tableName == "T_PICT") {
				return mdb.T_PICT.Table;
			}
			if(tableName == "T_WATCHFOLDER") {
				return mdb.T_WATCHFOLDER.Table;
			}
			// Names are matched by exact, case-sensitive string equality, so t_playlist gives
			// null.
			return null;
		}

		/// <summary>
		/// テスト向けにDataAdapterを返します
		/// </summary>
		public static DbDataAdapter GetAdapter(IMasterDatabase2 db, string tableName) {
			MasterDBObject3 mdb = db as MasterDBObject3;
			if (mdb == null) return null;

			if(tableName == "T_SONG_MASTER") {
				// Requesting the adapter builds it and its command builder if they do not exist
				// yet, which needs the accessor's connection and table name to be set.
				return mdb._T_SONG_MASTER._getAdapter();
			}
			if(tableName == "T_SONG_TARGET") {
				throw new InvalidOperationException("T_SONG_TARGETは廃止しました");
			}
			if(tableName == "T_PLAYLIST") {
				return mdb.T_PLAYLIST._getAdapter();
			}
			if(tableName == "T_PLAYLIST_SONG") {
				return mdb.T_PLAYLIST_SONG._getAdapter();
			}
			if(tableName == "T_SONGATT") {
				return mdb.T_SONGATT._getAdapter();
			}
			if(tableName == "T_TARGET") {
				return mdb.T_TARGET._getAdapter();
			}
			if(tableName == "T_DBATT") {
				return mdb.T_DBATT._getAdapter();
			}
			if(tableName == "T_PICT") {
				return mdb.T_PICT._getAdapter();
			}
			if(tableName == "T_WATCHFOLDER") {
				return mdb.T_WATCHFOLDER._getAdapter();
			}

			return null;
		}

	}
}
