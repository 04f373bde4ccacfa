/*
 * Holds a song database as ADO.NET tables that are bound to one database connection, and covers
 * building, opening, closing and locking that database. The constructor puts every table
 * accessor's table into one DataSet and links them with relations. OpenMemoryDatabase creates the
 * schema on a fresh ":memory:" connection and binds every accessor to it. CloseDatabase detaches
 * those accessors and disposes the connection. Static helpers merge or copy views through
 * TableSync, which is driven by compare and copy delegates. Lock() guards shared state on this
 * instance, and BeginTrans uses a separate lock object.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using Zalnodor.Music.Types;

namespace Zalnodor.Music.Database
{
	/// <summary>
	/// SQLiteによる曲データベース
	/// </summary>
	public partial class MasterDBObject3 : IMasterDatabase2, IUSBDatabase2, IDisposable
	{
		private const string _CurrentSchemaVersion = "0.8";

		/// <summary>
		/// The one shared connection. It is null whenever no database is open, and CloseDatabase
		/// treats that null as "already closed".
		/// </summary>
		protected System.Data.Common.DbConnection _conn = null;
		/// <summary>
		/// Records the thread that last completed OpenMemoryDatabase.
		/// </summary>
		private System.Threading.Thread __tOpenedThread = null;

		/// <summary>
		/// Monitor object used only by BeginTrans, so transactions lock on this object instead of
		/// the instance that Lock() uses.
		/// </summary>
		private object oTransLock = new object();
		/// <summary>
		/// Set to ":memory:" by OpenMemoryDatabase and reset to empty by CloseDatabase.
		/// </summary>
		protected string _databasePath = "";

		protected ITargetDictionary _targetDevices = new TargetDictionary();

		protected string _currentPlaylist = "";

		protected string[] _playlistNames = new string[]
		{
			"13277d3f-fbe8-4158-9907-da61c85b99d9",
			"b5ff37ef-da91-4451-b3ba-05449a3c2cc0",
			"09205891-76e4-4451-ab91-30c9410f3208",
			"2326dea7-c25b-4f4c-a206-d1f041a6e2f9",
			"d0999564-6816-42e3-9a1a-24666cdb810b",
			"20857e18-95b0-46b3-be98-536253db0670",
			"f10b1d0c-3da8-4188-994b-f41cae4996e0",
			"42bb1957-233e-4ff3-a617-8d6c592a3d48",
		};
		protected string _currentTargetPlaylist = "";
		protected IList<string> _targetPlaylistNames = new List<string>();

		protected IList<string> _albumNames = new List<string>();
		protected IList<string> _artistNames = new List<string>();
		/// <summary>
		/// Both selections start as the shared EMPTY_STRINGS array, not as null.
		/// </summary>
		protected string[] _selectedAlbumNames = EMPTY_STRINGS;
		protected string[] _selectedArtistNames = EMPTY_STRINGS;
		/// <summary>
		/// The unchecked context lets the constant -1 convert even when the enum's underlying type
		/// cannot hold it, as with an unsigned base type.
		/// </summary>
		protected SearchColumn _searchColumn = unchecked((SearchColumn)(-1));
		protected string _searchKeyword = "";

		protected System.Data.DataView _finalFilteredView = new System.Data.DataView();

		protected System.Data.DataView _containerSelectView = new System.Data.DataView();
		/// <summary>
		/// Three limit operations for the limited container table: one counts rows, and the other
		/// two work on the values of the named column, FILE_SIZE or DURATION.
		/// </summary>
		protected AutomaticLimitedTable _limitedContainerTable = new AutomaticLimitedTable("LimitedContainer");
		protected AutomaticLimitedTable.LimitCountOperation _limitCountOperation = new AutomaticLimitedTable.LimitCountOperation();
		protected AutomaticLimitedTable.LimitValueOperation _limitSizeOperation = new AutomaticLimitedTable.LimitValueOperation("FILE_SIZE");
		protected AutomaticLimitedTable.LimitValueOperation _limitTimeOperation = new AutomaticLimitedTable.LimitValueOperation("DURATION");

		protected System.Data.DataView _testOutputView = new System.Data.DataView();

		/// <summary>
		/// データベースを閉じた際に、ファイル中に記録された整合性情報が無効となることを示します。
		/// データベースを開いた際は、必ずこの情報を正の値に更新して下さい。
		/// </summary>
		private void writeSyncInfo()
		{
			// The instance lock keeps other Lock() holders from reading or editing T_DBATT while
			// the sync row is being changed.
			using (this.Lock())
			{
				System.Data.DataView vDB = new System.Data.DataView();
				vDB.Table = this.T_DBATT.Table;
				// The sync record is the row with ATT_ID 1 and ATT_SUB_ID 2. Only the first
				// matching row is ever edited.
				vDB.RowFilter = string.Format("ATT_ID={0} and ATT_SUB_ID={1}",
					1, 2);

				// With no record yet, as in a newly created database, one is added, and CREATED,
				// MODIFIED and STR_VALUE1 all get the same timestamp.
				if (vDB.Count < 1)
				{
					System.Data.DataRowView vRow;
					vRow = vDB.AddNew();
					vRow["ATT_ID"] = 1;
					vRow["ATT_SUB_ID"] = 2;
					// The chained assignment evaluates CurrentDateTimeStr once, so all three
					// columns hold an identical string.
					vRow["STR_VALUE1"] = vRow["CREATED"] = vRow["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
					vRow["STR_VALUE2"] = System.Environment.MachineName;
					vRow.EndEdit();
				}
				else
				{
					// An existing record keeps its CREATED value. Only STR_VALUE1, MODIFIED and
					// the machine name in STR_VALUE2 are refreshed.
					System.Data.DataRowView vRow = vDB[0];
					vRow.BeginEdit();
					vRow["STR_VALUE1"] = vRow["MODIFIED"] = TableUtilitiy.CurrentDateTimeStr();
					vRow["STR_VALUE2"] = System.Environment.MachineName;
					vRow.EndEdit();
				}

				// Pushes the added or edited row to the database through the accessor; without
				// this the change stays only in memory.
				this.T_DBATT.Update();
			}
		}

		//--追加[2012/05/21]
		protected System.Data.DataTable getTargetPicture(IDictionary<string, System.Data.DataRow> dictSong)
		{
			// Acts as a set of distinct picture IDs. An empty PICT_ID means the song has no
			// picture and is skipped. PICT_ID must hold a string, because the cast throws on
			// DBNull.
			Dictionary<string, string> dictUseingPicture = new Dictionary<string, string>();

			foreach (System.Data.DataRow drSong in dictSong.Values)
			{
				string pict_id = (string)drSong["PICT_ID"];
				if (pict_id != string.Empty)
				{
					// Songs that share a picture add its ID once. For example, songs with IDs A,
					// A, "" and B give the set {A, B}.
					if (!dictUseingPicture.ContainsKey(pict_id))
					{
						dictUseingPicture.Add(pict_id, pict_id);
					}
				}
			}
			
			//--コピー
			System.Data.DataTable tblPicture = new System.Data.DataTable(this.T_PICT.Table.TableName);
            // Whatever name the constructor received, the returned table is always named T_PICT.
            tblPicture.TableName = "T_PICT";
			// The columns are declared by hand, so the copy loop below must assign exactly these
			// ten names.
			tblPicture.Columns.Add(new StrColumn("PICT_ID"));
			tblPicture.Columns.Add(new IntColumn("PICT_WIDTH"));
			tblPicture.Columns.Add(new IntColumn("PICT_HEIGHT"));
			tblPicture.Columns.Add(new StrColumn("CONTENT_TYPE"));
			tblPicture.Columns.Add(new IntColumn("PICT_TYPE"));
			tblPicture.Columns.Add(new StrColumn("DESCRIPTION"));
			tblPicture.Columns.Add(new IntColumn("PICT_SIZE"));
			tblPicture.Columns.Add(new BlobColumn("PICT_DATA"));
			tblPicture.Columns.Add(new StrColumn("CREATED"));
			tblPicture.Columns.Add(new StrColumn("MODIFIED"));

			// Every in-memory T_PICT row whose ID is in the set is copied. With the set {A, B},
			// the result holds the rows for A and B only.
			foreach (System.Data.DataRow drSrc in this.T_PICT.Table.Rows)
			{
				string pict_id = (string)drSrc["PICT_ID"];
				if (dictUseingPicture.ContainsKey(pict_id))
				{
					System.Data.DataRow drDst = tblPicture.NewRow();

					drDst["PICT_ID"] = drSrc["PICT_ID"];
					drDst["PICT_WIDTH"] = drSrc["PICT_WIDTH"];
					drDst["PICT_HEIGHT"] = drSrc["PICT_HEIGHT"];
					drDst["CONTENT_TYPE"] = drSrc["CONTENT_TYPE"];
					drDst["PICT_TYPE"] = drSrc["PICT_TYPE"];
					drDst["DESCRIPTION"] = drSrc["DESCRIPTION"];
					drDst["PICT_SIZE"] = drSrc["PICT_SIZE"];
					drDst["PICT_DATA"] = drSrc["PICT_DATA"];
					drDst["CREATED"] = drSrc["CREATED"];
					drDst["MODIFIED"] = drSrc["MODIFIED"];
					tblPicture.Rows.Add(drDst);
					// AcceptChanges marks each copied row Unchanged, so the returned table carries
					// no pending inserts.
					drDst.AcceptChanges();
				}
			}

			return tblPicture;
		}

		/// <summary>
		/// プレイリスト曲テーブルの更新日時
		/// </summary>
		/// <returns></returns>
		private string getPlaylistTableUpdateTime(uint targetID, string playlistID)
		{
			string ret = null;
			using (this.Lock())
			{
				System.Data.DataView vTPL = new System.Data.DataView();
				vTPL.Table = this.T_PLAYLIST.Table;
				// Both IDs are placed straight into the filter text; playlistID sits inside single
				// quotes.
				vTPL.RowFilter = string.Format("TARGET_ID={0} and PLAYLIST_ID = '{1}'", targetID, playlistID);

				if (vTPL.Count > 0)
				{
					// With no matching playlist, null is returned. The filter matches both
					// targetID and playlistID.
					ret = (string)vTPL[0]["MODIFIED"];
				}
			}
			return ret;
		}

		#region プライベートメソッド

		/// <summary>
		/// 空となったサブフォルダの削除を行います
		/// </summary>
		protected void deleteEmptySubFolder(string path)
		{
			// A null or empty path, or a folder that does not exist, returns silently.
			if (path == null || path == "")
			{
				return;
			}

			DirectoryInfo rootInfo = new DirectoryInfo(path);
			if (!rootInfo.Exists)
			{
				return;
			}

			// The return value is discarded, so the root folder itself is never removed, only its
			// empty descendants.
			deleteEmptyFolder(rootInfo);
		}

		/// <summary>
		/// 空フォルダの削除を行います
		/// </summary>
		/// <param name="dir">空フォルダかどうか判定したいフォルダ</param>
		/// <returns>空のフォルダならTrue</returns>
		protected bool deleteEmptyFolder(DirectoryInfo dir)
		{
			// Depth first: children are handled before this folder is tested. Nested empty folders
			// a/b/c collapse in one call: c is deleted, which leaves b empty, so b is deleted too.
			foreach (DirectoryInfo di in dir.GetDirectories())
			{
				bool isEmpty = deleteEmptyFolder(di);
				if (isEmpty)
				{
					// Delete without the recursive flag succeeds only on an empty folder, which
					// the child's true result has just established.
					di.Delete();
					// Refresh drops the cached state of the deleted child.
					di.Refresh();
				}
			}

			//--このフォルダは削除だが、現時点で削除可能状態にある子フォルダは
			//--すでに削除している。
			if (dir.GetFiles().Length < 1 &&
				dir.GetDirectories().Length < 1)
			{
				// True only when no files and no subfolders remain after the child pass. The
				// caller then deletes this folder.
				return true;
			}

			return false;
		}


		/// <summary>
		/// ターゲット機器の再生トータル時間制限上限値を超えたプレイリストを抜き出す
		/// </summary>
		/// <param name="targetID">ターゲットID</param>
		/// <returns>上限を超えたプレイリストID</returns>
		private IList<string> getExceedLimitTotalTimePlaylist(uint targetID)
		{
			// IDs of playlists whose total song duration is over the limit. The list is empty when
			// no playlist has the limit enabled.
			IList<string> ret = new List<string>();
			using (DataView vTPLAtt = new DataView())
			{
				vTPLAtt.Table = this.GetPlaylistAttTable();
				// Playlist attribute rows with ATT_ID 2001 and ATT_SUB_ID 1 carry this target's
				// per-playlist limit flag in INT_VALUE1. This is the same ID pair the R_CROSSFADE
				// relation matches.
				vTPLAtt.RowFilter = string.Format("TARGET_ID={0} and ATT_ID={1} and ATT_SUB_ID={2}",
										targetID, 2001, 1);
				if (vTPLAtt.Count > 0)
				{
					for (int iRow = 0; iRow < vTPLAtt.Count; iRow++)
					{
						DataRow drAtt = vTPLAtt[iRow].Row;

						//--機器に転送する制限時間設定と各プレイリストの合計再生時間を比較して足切りする
						bool bIsEnableLimi = ((int)drAtt["INT_VALUE1"] > 0);

						// Only playlists with INT_VALUE1 above 0 are measured; zero or a negative
						// value skips the playlist.
						if (bIsEnableLimi)
						{
							string strID = (string)drAtt["PLAYLIST_ID"];
							// The ID is resolved to a name because ReadPlaylistSong takes the
							// playlist name.
							string strName = this.GetPlaylistName(targetID, strID);
							IList<string> songIDs = this.ReadPlaylistSong(targetID, strName);
							int totalTime = 0;
							if (songIDs.Count > 0)
							{
								foreach (string songID in songIDs)
								{
									ISongInfo song = this.FindSongByID(targetID, songID);
									totalTime += song.DURATION;
								}
							}
							// The test is strictly greater than 4800, in DURATION's units. Songs
							// of 1800, 1800 and 1300 total 4900, so the playlist is added; a total
							// of exactly 4800 is not.
							if (totalTime > 4800)//--80分を超える再生時間の場合は、足切りする
							{
								ret.Add(strID);
							}
						}
					}
				}
			}
			return ret;
		}

		//--USBターゲット管理データベースからターゲット拡張情報（モデル名）をゲット
		private static TargetExtendInfo getTargetExtendInfo(ITargetDevice target)
		{
			// These defaults, an empty ModelName and ModelType "07", are returned when
			// ExtendProperty is null or empty, or when deserialization fails.
			TargetExtendInfo ret = new TargetExtendInfo();
			ret.ModelName = "";
			ret.ModelType = "07";
			if (target.ExtendProperty != null
				&& target.ExtendProperty != "")
			{
				// Any exception, such as malformed XML, is swallowed. The assignment to ret is
				// then never reached, so the defaults stay.
				try
				{
					using (StringReader sr = new StringReader(target.ExtendProperty))
					{
						XmlSerializer ser = new XmlSerializer(ret.GetType());
						ret = (TargetExtendInfo)ser.Deserialize(sr);
					}
				}
				catch { }
			}
			return ret;
		}

		//--ターゲットにターゲット拡張情報（モデル名）をセット
		private static void setTargetExtendInfo(ITargetDevice target, TargetExtendInfo ext)
		{
			using (StringWriter sw = new StringWriter())
			{
				// Produces the XML that getTargetExtendInfo reads back, and replaces
				// ExtendProperty as a whole.
				XmlSerializer ser = new XmlSerializer(ext.GetType());
				ser.Serialize(sw, ext);
				sw.Flush();
				target.ExtendProperty = sw.ToString();
			}
		}


		#endregion
		#region プロテクテッドメソッド

		//--２つのビューを同期する。
		//--変更の必要がなかった場合は false
		//--変更された（行単位の単純な挿入・削除・更新のみ）場合は true とする。
		//-- RowComp -> about vDst[iDst].Row and  drSrc
		//--　
		//---- **** 拡張　***
		// Selected = 選択されている曲か？
		//---- ******
		//-- 標準同期メソッドからは、普通の SongInfo-Table と Favorite-Table
		//-- を同期するのに使われる。
		//-- Selected の扱いが若干特殊なので、それのみのためにこの追加パラ
		//-- がある。
		//
		//-- vDstは変更可能、もとhtbl family のdictionaryはreadonly扱いとな
		//-- る。
		private static bool TableSync(System.Data.DataView vDst, System.Data.DataView vSrc, RowCompDelegate cmp, RowCopyDelegate cpy, bool bForceSyncAction)
		{
			// Merge walk over two views in the order that cmp expects, with iDst tracking the
			// current destination row. The result is true if any row was inserted, updated or
			// deleted.
			bool bSynced = false;

			int iDst = 0;
			for (int iSrc = 0; iSrc < vSrc.Count; iSrc++)
			{
				// Add is the default, so once the destination is used up, every remaining source
				// row falls through to an insert.
				RowCompResult vRes = RowCompResult.Add;
				while (iDst < vDst.Count)
				{
					vRes = cmp(vDst[iDst].Row, vSrc[iSrc].Row);
					if (vRes != RowCompResult.Delete) break;
					bSynced = true;
					// Deleting at iDst shifts the following rows down, so iDst stays put and the
					// next destination row is compared with the same source row.
					vDst.Delete(iDst);
					vRes = RowCompResult.Add;
				}

				//-- そのうえで、残りのソースレコードをならべていく
				//-- （再）生成
				switch (vRes)
				{
					case RowCompResult.None:
						{
							iDst++;
							break;
						}
					case RowCompResult.Add:
						{
							// When bForceSyncAction is set, only source rows whose SYNC_ACTION is
							// 0 are inserted. A skipped row does not advance iDst.
							if (bForceSyncAction && (int)vSrc[iSrc]["SYNC_ACTION"] != 0)
							{
								break;
							}

							bSynced = true;
							DataRowView vNew = vDst.AddNew();
							cpy(vNew.Row, vSrc[iSrc].Row);
							vNew.EndEdit();
							iDst++;
							break;
						}
					case RowCompResult.Update:
						{
							// The same SYNC_ACTION rule suppresses updates, but iDst still
							// advances because this destination row was matched.
							if (!bForceSyncAction || (int)vSrc[iSrc]["SYNC_ACTION"] == 0)
							{
								bSynced = true;
								vDst[iDst].BeginEdit();
								cpy(vDst[iDst].Row, vSrc[iSrc].Row);
								vDst[iDst].EndEdit();
							}
							iDst++;

							break;
						}
				}
			}

			// Destination rows left after the last source row have no counterpart, so they are
			// deleted from the end.
			while (iDst < vDst.Count)
			{
				bSynced = true;
				vDst.Delete(vDst.Count - 1);
			}

			return bSynced;
		}

		/// <summary>
		/// config.settingsを機器に書込む
		/// </summary>
		/// <param name="ctxPath">相対パスと絶対パスを相互に変換する</param>
		/// <param name="device">書込むターゲット機器情報</param>
		private static void writeConfigSettings(Zalnodor.Music.File.ManagedPathContext ctxPath,
												Zalnodor.Music.Types.ITargetDevice device)
		{
			// An empty resolved path and a missing zalnodor.dap folder both end in
			// DirectoryNotFoundException before anything is written.
			string target = ctxPath.GetRealPath(device.TargetFolder); //--共有フォルダのパス

			if (target == "")
			{
				throw new DirectoryNotFoundException();
			}

			// The folder must already exist; nothing here creates it.
			string upload = Path.Combine(target, "zalnodor.dap"); //--ドラッグアンドドロップで書き込む対象フォルダ
			string fname = Path.Combine(upload, "config.settings");   //--config.settings

			DirectoryInfo d = new DirectoryInfo(upload);
			if (!d.Exists)
			{
				throw new DirectoryNotFoundException();
			}
			// Any existing file is deleted first, so File.Create below starts a new file.
			if (System.IO.File.Exists(fname))
			{
				System.IO.File.Delete(fname);
			}

			// SoapFormatter writes the device's whole runtime object, so that type must be
			// serializable or Serialize throws.
			IFormatter formatter = new SoapFormatter();
			using (Stream sStream = System.IO.File.Create(fname))
			{
				formatter.Serialize(sStream, device);
			}
		}

		#endregion
		#region パブリックメソッド

		public static DataTable CopyTable(DataView srcView)
		{
			// Uses TableUtilitiy.StandardRowCopy as the copy action.
			return CopyTableWithAction(srcView, new RowCopyDelegate(TableUtilitiy.StandardRowCopy));
		}


		public static DataTable CopyTableWithAction(DataView srcView, RowCopyDelegate copy)
		{
			RowChecker comper = new RowChecker();

			List<string> lstColumnName = new List<string>();

			// Only name, data type and default value are copied for each column; constraints and
			// keys are not.
			DataTable dstTable = new DataTable(srcView.Table.TableName);
			foreach (DataColumn dc in srcView.Table.Columns)
			{
				DataColumn newCol = new DataColumn();
				newCol.ColumnName = dc.ColumnName;
				newCol.DataType = dc.DataType;
				newCol.DefaultValue = dc.DefaultValue;
				dstTable.Columns.Add(newCol);

				lstColumnName.Add(dc.ColumnName);
			}

			//-- 主キー情報の再取得
			comper.KeyColumns = new string[dstTable.PrimaryKey.Length];

			{
				// The columns were added without a primary key, so PrimaryKey is empty, KeyColumns
				// ends up empty and CompColumns holds every column name.
				for (int i = 0; i < comper.KeyColumns.Length; i++)
				{
					string colName = dstTable.PrimaryKey[i].ColumnName;
					if (lstColumnName.Contains(colName))
					{
						lstColumnName.Remove(colName);
					}

					comper.KeyColumns[i] = colName;
				}

				comper.CompColumns = lstColumnName.ToArray();
			}

			//-- 同期
			{
				DataView vNew = new DataView();
				using ( vNew )
				{
					vNew.Table = dstTable;
					// The new view starts empty, so TableSync's inner loop never runs and vRes
					// stays Add. Every source row is inserted in view order through the copy
					// delegate.
					if (TableSync(vNew, srcView, new RowCompDelegate(comper.Comp), copy, false))
					{
						// The rows are accepted so they read as Unchanged. With an empty source,
						// TableSync returns false and an empty table with the same columns is
						// returned.
						dstTable.AcceptChanges();
					}
				}

			}

			return dstTable;
		}

		public static void AppendRowsWithAction(DataTable outTable, DataView inpView, RowCopyDelegate copyAction)
		{
			// There is no key or duplicate check, so appending the same view twice doubles the
			// rows. Each row is accepted right after it is added.
			foreach (DataRowView vInp in inpView)
			{
				DataRow drOut = outTable.NewRow();
				copyAction(drOut, vInp.Row);
				outTable.Rows.Add(drOut);
				drOut.AcceptChanges();
			}
		}
		#endregion

		#region IMasterDatabase2 実装 パブリック　メソッド

		/// <summary>
		/// SQLiteによる曲データベースのオブジェクトを生成します
		/// </summary>
		public static IMasterDatabase2 Create()
		{
			// Both factories return a new instance with no open connection, so OpenMemoryDatabase
			// must run before any table access.
			return new MasterDBObject3();
		}

		public static IUSBDatabase2 CreateUSBDB()
		{
			return new MasterDBObject3();
		}

		#endregion
		#region IMasterDatabase2 実装 パブリックメンバ

		#region パブリックフィールド

		public TableAccessor<Zalnodor.Music.Database.DataTables.T_TARGET> T_TARGET
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_TARGET>();

		/// <summary>
		/// 曲マスターデータテーブル
		/// </summary>
		public TableAccessor<Zalnodor.Music.Database.DataTables.T_SONG_MASTER> _T_SONG_MASTER
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_SONG_MASTER>();

		/// <summary>
		/// 楽曲アトリビュートテーブル
		/// </summary>
		public TableAccessor<Zalnodor.Music.Database.DataTables.T_SONGATT> T_SONGATT
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_SONGATT>();

		/// <summary>
		/// プレイリスト（プレイリスト名含む）テーブル
		/// </summary>
		public TableAccessor<Zalnodor.Music.Database.DataTables.T_PLAYLIST> T_PLAYLIST
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_PLAYLIST>();

		/// <summary>
		/// プレイリストの曲リストテーブル
		/// </summary>
		public TableAccessor<Zalnodor.Music.Database.DataTables.T_PLAYLIST_SONG> T_PLAYLIST_SONG
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_PLAYLIST_SONG>();

		public TableAccessor<Zalnodor.Music.Database.DataTables.T_PICT> T_PICT
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_PICT>();

		/// <summary>
		/// ウォッチフォルダテーブル
		/// </summary>
		public TableAccessor<Zalnodor.Music.Database.DataTables.T_WATCHFOLDER> T_WATCHFOLDER
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_WATCHFOLDER>();

		/// <summary>
		/// 　性能向上用の情報格納テーブル
		/// </summary>
		public TableAccessor<Zalnodor.Music.Database.DataTables.T_DBATT> T_DBATT
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_DBATT>();

		public TableAccessor<Zalnodor.Music.Database.DataTables.T_PLAYLISTATT> T_PLAYLISTATT
			= new TableAccessor<Zalnodor.Music.Database.DataTables.T_PLAYLISTATT>();

		protected Zalnodor.Music.Database.DataTables.TargetAllSongWorkTable _TargetAllSongWorkTable
			= new Zalnodor.Music.Database.DataTables.TargetAllSongWorkTable();

		/// <summary>
		/// Every accessor's table is added to this one DataSet in the constructor, so that the
		/// relations can span tables.
		/// </summary>
		public DataSet _dataSet = new DataSet();

		#endregion
		#region プロテクテッドコンストラクタ

		// コンストラクタ
		protected MasterDBObject3()
		{
			// 共通データテーブル設定
			_dataSet.Tables.Add(this.T_TARGET.Table);

			_dataSet.Tables.Add(this._T_SONG_MASTER.Table);		//-- ただし、メンバ名は軒並み _ を頭につけること。

			_dataSet.Tables.Add(this.T_SONGATT.Table);
			_dataSet.Tables.Add(this.T_PLAYLIST.Table);
			_dataSet.Tables.Add(this.T_PLAYLIST_SONG.Table);

			_dataSet.Tables.Add(this.T_PICT.Table);

			_dataSet.Tables.Add(this.T_WATCHFOLDER.Table);

			_dataSet.Tables.Add(this.T_DBATT.Table);

			_dataSet.Tables.Add(this.T_PLAYLISTATT.Table);
			_dataSet.Tables.Add(_TargetAllSongWorkTable);

			{
				System.Data.DataTable song = this._T_SONG_MASTER.Table;
				System.Data.DataTable att = this.T_SONGATT.Table;

				// Each song-attribute relation pairs SONG_ID and two song-master columns (here
				// _1001 and _0) with SONG_ID, ATT_ID and ATT_SUB_ID of T_SONGATT. The final false
				// means no constraints are created, so child rows without a parent are allowed.
				_dataSet.Relations.Add("R_SOM", new System.Data.DataColumn[] { song.Columns["SONG_ID"], song.Columns["_1001"], song.Columns["_0"] }
										, new System.Data.DataColumn[] { att.Columns["SONG_ID"], att.Columns["ATT_ID"], att.Columns["ATT_SUB_ID"] }, false);
				_dataSet.Relations.Add("R_USR_ZAP_S", new System.Data.DataColumn[] { song.Columns["SONG_ID"], song.Columns["_1001"], song.Columns["_1"] }
										, new System.Data.DataColumn[] { att.Columns["SONG_ID"], att.Columns["ATT_ID"], att.Columns["ATT_SUB_ID"] }, false);
				_dataSet.Relations.Add("R_USR_ZAP_T", new System.Data.DataColumn[] { song.Columns["SONG_ID"], song.Columns["_1001"], song.Columns["_2"] }
										, new System.Data.DataColumn[] { att.Columns["SONG_ID"], att.Columns["ATT_ID"], att.Columns["ATT_SUB_ID"] }, false);
				_dataSet.Relations.Add("R_FILE_CREATE_DATE", new System.Data.DataColumn[] { song.Columns["SONG_ID"], song.Columns["_1002"], song.Columns["_0"] }
										, new System.Data.DataColumn[] { att.Columns["SONG_ID"], att.Columns["ATT_ID"], att.Columns["ATT_SUB_ID"] }, false);
				_dataSet.Relations.Add("R_NRM", new System.Data.DataColumn[] { song.Columns["SONG_ID"], song.Columns["_1003"], song.Columns["_1"] }
										, new System.Data.DataColumn[] { att.Columns["SONG_ID"], att.Columns["ATT_ID"], att.Columns["ATT_SUB_ID"] }, false);

				// Links playlists to their song rows by target ID and playlist ID.
				_dataSet.Relations.Add("R_PLAYLIST", new System.Data.DataColumn[] { T_PLAYLIST.Table.Columns["TARGET_ID"], T_PLAYLIST.Table.Columns["PLAYLIST_ID"] }
										, new System.Data.DataColumn[] { T_PLAYLIST_SONG.Table.Columns["TARGET_ID"], T_PLAYLIST_SONG.Table.Columns["PLAYLIST_ID"] }, false);

				_dataSet.Relations.Add("R_PLAYLIST_SONG", new System.Data.DataColumn[] { song.Columns["SONG_ID"] }
										, new System.Data.DataColumn[] { T_PLAYLIST_SONG.Table.Columns["SONG_ID"] }, false);

				// Same pattern for T_PLAYLISTATT: playlist ID plus columns _2001 and _1 lined up
				// against ATT_ID and ATT_SUB_ID.
				_dataSet.Relations.Add("R_CROSSFADE", new System.Data.DataColumn[] { T_PLAYLIST.Table.Columns["PLAYLIST_ID"], T_PLAYLIST.Table.Columns["_2001"], T_PLAYLIST.Table.Columns["_1"] }
										, new System.Data.DataColumn[] { T_PLAYLISTATT.Table.Columns["PLAYLIST_ID"], T_PLAYLISTATT.Table.Columns["ATT_ID"], T_PLAYLISTATT.Table.Columns["ATT_SUB_ID"] }, false);

				_dataSet.Relations.Add("R_DYN_PLAYLIST", new System.Data.DataColumn[] { T_PLAYLIST.Table.Columns["PLAYLIST_ID"], T_PLAYLIST.Table.Columns["_2002"], T_PLAYLIST.Table.Columns["_1"] }
										, new System.Data.DataColumn[] { T_PLAYLISTATT.Table.Columns["PLAYLIST_ID"], T_PLAYLISTATT.Table.Columns["ATT_ID"], T_PLAYLISTATT.Table.Columns["ATT_SUB_ID"] }, false);
			}

			{
				System.Data.DataTable song = this._T_SONG_MASTER.Table;
				System.Data.DataTable targetAllSong = this._TargetAllSongWorkTable;
				// TBL_SONGとのリレーション
				this._dataSet.Relations.Add("R_TargetAllSongWork_SONG", new DataColumn[] { song.Columns["SONG_ID"] }
											, new DataColumn[] { targetAllSong.Columns["SONG_ID"] }, false);
			}
		}

		#endregion

		/// <summary>
		/// The transaction lock is taken before the transaction object is built. If construction
		/// throws, the lock is released and the exception is rethrown. Otherwise the lock is handed
		/// to the returned transaction.
		/// </summary>
		public virtual IDbTransaction BeginTrans()
		{
			//-- アウターマストライブラリのトランザクションメカニズムを再利用。
			IDisposable oTransLock = new LockMe(this.oTransLock, "DBTransaction");
			try
			{
				return new AutoOpenCloseTransaction3(this, oTransLock, _conn);
			}
			catch (Exception)
			{
				if (oTransLock != null)
				{
					oTransLock.Dispose();
					oTransLock = null;
				}

				throw;
			}
		}

		public void Dispose()
		{
			// Dispose is CloseDatabase run under Lock(); CloseDatabase also takes Lock() itself.
			using (this.Lock())
			{
				this.CloseDatabase();
			}
		}

		/// <summary>
		/// 現在開いているデータベースを閉じます
		/// </summary>
		public virtual void CloseDatabase()
		{
			using (Lock())
			{
				// Returns early when the connection is already null, so closing twice does
				// nothing.
				if (_conn == null) return;

				// All nine accessors are detached before the connection is disposed, so none of
				// them still refers to it afterwards.
				T_TARGET.Connection = null;
				_T_SONG_MASTER.Connection = null;
				T_SONGATT.Connection = null;
				T_PLAYLIST.Connection = null;
				T_PLAYLIST_SONG.Connection = null;
				T_PICT.Connection = null;
				T_WATCHFOLDER.Connection = null;
				T_DBATT.Connection = null;
				T_PLAYLISTATT.Connection = null;

                if (_conn != null)
                {
                    _conn.Dispose();
                }
                _conn = null;
                _databasePath = "";
            }
        }

		/// <summary>
		/// データベースを作成します
		/// </summary>
		/// <param name="path">ファイル名(絶対パス可)</param>
		public virtual void CreateDatabase(string path)
		{
			using ( Lock() )
			{
				// An existing file at the path is deleted, and all of its data with it.
				if (System.IO.File.Exists(path))
				{
					System.IO.File.Delete(path);
				}

				// Uses its own short-lived connection. _conn and the accessors are untouched, so
				// the new file is not opened by this call.
				using (System.Data.Common.DbConnection conn = TableUtilitiy.CreateNewConnection(path))
				{
					conn.Open();
					using (System.Data.Common.DbCommand com = conn.CreateCommand())
					{
						// Runs the creation script first and then writes the version row with
						// _CurrentSchemaVersion.
						com.CommandText = Properties.Resources.CreateStatement08;
						com.ExecuteNonQuery();

						com.CommandText = string.Format(
							Properties.Resources.SetVersionSQLFmt, _CurrentSchemaVersion);
						com.Parameters.Add(TableUtilitiy.StrParam("@ver", _CurrentSchemaVersion));
						com.ExecuteNonQuery();
					}

					conn.Close();
				}
			}

		}

		#region オーバーロード メソッド

		public virtual IDisposable Lock()
		{
			// Each call returns a new LockMe on this instance; dispose it to release the lock.
			return new LockMe(this, "DBLock");
		}
		#endregion

		#region パブリック メソッド

		public System.IDisposable TryLock()
		{
			// Calls LockMe.TryLock on the same instance under the same name that Lock() uses.
			return LockMe.TryLock(this, "DBLock");
		}


		/// <summary>
		/// メモリDBを開きます
		/// </summary>
		public virtual void OpenMemoryDatabase()
		{

			// データベース接続オープン

			_databasePath = ":memory:";
			// An in-memory database begins empty every time, so the full schema and the version
			// row are created on each open.
			_conn = TableUtilitiy.CreateNewConnection(_databasePath);
			_conn.Open();
			using (System.Data.Common.DbCommand com = _conn.CreateCommand())
			{
				com.CommandText = Properties.Resources.CreateStatement08;
				com.ExecuteNonQuery();

				com.CommandText = string.Format(
					Properties.Resources.SetVersionSQLFmt, _CurrentSchemaVersion);
				com.Parameters.Add(TableUtilitiy.StrParam("@ver", _CurrentSchemaVersion));
				com.ExecuteNonQuery();
			}


			// 共通テーブル接続設定
			{
				// All nine accessors share this one connection until CloseDatabase clears them.
				System.Data.Common.DbConnection conn = _conn;
				T_TARGET.Connection = conn;
				_T_SONG_MASTER.Connection = conn;
				T_SONGATT.Connection = conn;
				T_PLAYLIST.Connection = conn;
				T_PLAYLIST_SONG.Connection = conn;
				T_PICT.Connection = conn;
				this.T_WATCHFOLDER.Connection = conn;
				this.T_DBATT.Connection = conn;
				this.T_PLAYLISTATT.Connection = conn;
			}

			// SetAllExpression is called on the song master, playlist song and playlist tables.
			_T_SONG_MASTER.TableDirect.SetAllExpression();

			T_PLAYLIST_SONG.TableDirect.SetAllExpression();

			T_PLAYLIST.TableDirect.SetAllExpression();

			// Recorded only after the connection is open and every accessor is bound.
			this.__tOpenedThread = System.Threading.Thread.CurrentThread;
		}

		#endregion
		#endregion
	}
}
