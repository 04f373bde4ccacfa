/*
 * Shared helpers for the database layer, built on the provider factory that DatabaseObjectBuilder
 * hands out. TableUtilitiy formats UTC timestamps, escapes SQL literals, builds parameters,
 * adapters and filter expressions, runs parameterised SELECTs into DataTables under a lock on the
 * connection, and copies rows between tables. ViewParamAutoReset puts a DataView's filter and sort
 * back on Dispose. RowChecker compares two rows, first by key columns and then by value columns,
 * to choose Add, Delete, Update or None. TableAccessor lazily builds one adapter and command
 * builder per table and fills its DataTable on first access, so Connection and TableName must be
 * set first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using Zalnodor.Music.Types;

namespace Zalnodor.Music.Database {
	public static class TableUtilitiy {


		/// <summary>
		/// Gives UTC now in a fixed-width, zero-padded 24-hour form, so stored values sort
		/// correctly as text; DateTimeStr uses the same pattern.
		/// </summary>
		public static string CurrentDateTimeStr( ) {
			return String.Format( "{0:yyyy-MM-dd HH:mm:ss}",  DateTime.UtcNow );
		}


		/// <summary>
		/// 指定した日時を文字列に変換する
		/// </summary>
		/// <param name="dt">日時</param>
		/// <returns>UTCに変換した日時文字列</returns>
		public static string DateTimeStr(DateTime dt) {
			return String.Format( "{0:yyyy-MM-dd HH:mm:ss}", dt.ToUniversalTime( ) );
		}

		/// <summary>
		/// システム現在日時取得のためのコールバック
		/// </summary>
		public static EasyColumn.DefaultValueDelegate CurrentTimestampStr {
			get { return new EasyColumn.DefaultValueDelegate( CurrentDateTimeStr ); }
		}

		/// <summary>
		/// 次のブロックを抜けるときに、RowFilterとSort操作を初期状態に戻します
		/// </summary>
		/// <param name="view">対象ビュー</param>
		/// <returns>Disposeでパラメータをリストアするオブジェクト</returns>
		public static IDisposable SaveViewParam(DataView view) {
			// Meant for a using block: the current RowFilter and Sort are captured now and written
			// back when the returned object is disposed, but only where they have changed.
			return new ViewParamAutoReset(view);
		}



		/// <summary>
		/// SQL文字列をエスケープする
		/// </summary>
		/// <param name="s">エスケープしたい文字列</param>
		/// <param name="bLike">LIKE文で使用するかどうか</param>
		/// <returns>'を''に置き換えた文字列</returns>
		public static string dbEsc(string s, bool bLike) {
			if (s == null) return "";
			// Quotes are doubled first, so the bracketing below never splits a doubled quote; for
			// example a'b% becomes a''b[%] when bLike is true and a''b% when it is false.
			s = s.Replace( "'", "''" );
			if (bLike) {
				StringBuilder sb = new StringBuilder( );
				foreach (char c in s.ToCharArray( )) {
					// Each of these four characters is wrapped in brackets so the LIKE pattern
					// treats it as a literal character; for example 50% becomes 50[%].
					if (c == '[' || c == ']' ||
						 c == '?' || c == '%') {
						sb.Append( '[' );
						sb.Append( c );
						sb.Append( ']' );
					}
					else sb.Append( c );
				}
				s = sb.ToString( );
			}
			return s;
		}


		/// <summary>
		/// 日時値の文字列表現を取得する
		/// </summary>
		/// <param name="tm">日時</param>
		/// <returns>UTCに変換した日時文字列</returns>
		private static string ToString(DateTime tm) {
			return tm.ToUniversalTime( ).ToString( "yyyy-MM-dd HH:mm:ss" );
		}
		/// <summary>
		/// ＤＢのファクトリ
		/// </summary>
		static DbProviderFactory _Fact = DatabaseObjectBuilder.GetProviderFactory( );
		/// <summary>
		/// DBコネクションを作成する
		/// </summary>
		/// <param name="path">DBファイルのパス</param>
		/// <returns>DBコネクション</returns>
		public static DbConnection CreateNewConnection(string path) {
			DbConnection cnn = _Fact.CreateConnection( );
			cnn.ConnectionString = String.Format( "data source={0}", path);
			return cnn;
		}
		/// <summary>
		/// テーブルが存在しているかどうか調べる
		/// </summary>
		/// <param name="con">DBコネクション</param>
		/// <param name="tableName">テーブル名</param>
		/// <returns>存在していればtrue</returns>
		public static bool TableExists(DbConnection con, string tableName) {
			// The table name is passed as a parameter and compared against SQLite's sqlite_master
			// catalogue, so a name containing quotes is matched as a plain value.
			DataTable tbl = CreateEasyDataTable( con, "select name from sqlite_master where type='table' and name=@NAME;",
				StrParam("@NAME", tableName));
			return (0 < tbl.Rows.Count);
		}

		/// <summary>
		/// 指定したコネクションと選択Queryで新規テーブルを生成します
		/// </summary>
		/// <param name="con">DBコネクション</param>
		/// <param name="sqlSelect">SELECT文</param>
		/// <returns>取得結果のテーブル</returns>
		public static DataTable CreateEasyDataTable( DbConnection con, string sqlSelect, params DbParameter[] param ) {
			DataTable dt = new DataTable( );
			DbDataAdapter adp;
			// Locking the connection object serialises commands from threads that share it; Fill
			// opens a closed connection for the call and closes it again afterwards.
			lock (con) {
				adp = CreateSelectAdapter( con, sqlSelect );
				foreach (DbParameter p in param ) {
					adp.SelectCommand.Parameters.Add( p );
				}
				adp.Fill( dt );
			}
			return dt;
		}



		/// <summary>
		/// パラメータを作る
		/// </summary>
		/// <param name="name">パラメータ名</param>
		/// <param name="type">DBタイプ</param>
		/// <param name="value">値</param>
		/// <returns>パラメータ</returns>
		public static DbParameter CreateParam(string name, DbType type, object value) {
			DbParameter d = _Fact.CreateParameter( );
			d.ParameterName = name;
			d.DbType = type;
			d.Value = value;
			return d;
		}
		/// <summary>
		/// 文字列用パラメータを作る
		/// </summary>
		/// <param name="name">パラメータ名</param>
		/// <param name="value">文字列値</param>
		/// <returns>パラメータ</returns>
		public static DbParameter StrParam(string name, string value) {
			return CreateParam( name, DbType.String, value );
		}

		/// <summary>
		/// SELECT文からDataAdapterを生成するユーティリティメソッド
		/// </summary>
		/// <param name="con">DBコネクション</param>
		/// <param name="sql">取得対象のSELECT文</param>
		/// <returns>DataAdapter</returns>
		public static DbDataAdapter CreateSelectAdapter(DbConnection con, string sql) {
			DbDataAdapter adp = _Fact.CreateDataAdapter( );
			adp.SelectCommand = con.CreateCommand( );
			adp.SelectCommand.CommandText = sql;
			return adp;
		}

		/// <summary>
		/// 全カラムに標準的なコピー操作をする
		/// </summary>
		/// <param name="rDst">コピー先の行</param>
		/// <param name="rSrc">コピー元の行</param>
		public static void StandardRowCopy(DataRow rDst, DataRow rSrc) {
			DataColumnCollection cols = rSrc.Table.Columns;
			// Column counts must match, and columns are then matched by source name, so a
			// destination with the same count but a missing name throws from the row indexer.
			if (rDst.Table.Columns.Count != cols.Count) throw new IndexOutOfRangeException( );
			foreach (DataColumn c in cols) {
				rDst[c.ColumnName] = rSrc[c];
			}
		}

		/// <summary>
		/// 標準的な同期操作をして終了する
		/// </summary>
		/// <param name="rDst">コピー先の行</param>
		/// <param name="rSrc">コピー元の行</param>
		public static void StandardSyncCopy(DataRow rDst, DataRow rSrc) {
			DataColumnCollection colsDst = rDst.Table.Columns;
			DataColumnCollection colsSrc = rSrc.Table.Columns;
			if (rDst.Table.Columns.Count != colsSrc.Count) throw new IndexOutOfRangeException( );
			foreach (DataColumn c in colsSrc) {
				// Source columns that the destination lacks or marks read-only are skipped;
				// TARGET_ID and SYNC_ACTION are set to 0 instead of copied, and every other column
				// takes the source value.
				if (colsDst.Contains( c.ColumnName ) && !colsDst[c.ColumnName].ReadOnly) {
					if (c.ColumnName == "TARGET_ID") {
						rDst[c.ColumnName] = 0;
					}
					else if (c.ColumnName == "SYNC_ACTION") {
						rDst[c.ColumnName] = 0;		//同期終了状態にする。
					}
					else {
						rDst[c.ColumnName] = rSrc[c];
					}
				}
			}
		}

		/// <summary>
		/// x, y and r are scaled by 1000 and truncated to int, and the filter keeps rows whose
		/// point lies strictly inside that circle, leaving out null points and the point (0,0). For
		/// x=0.5, y=-0.25, r=0.1 the last term reads
		/// (_SOM_X-(500))*(_SOM_X-(500))+(_SOM_Y-(-250))*(_SOM_Y-(-250)) &lt; 100*100; the inner
		/// parentheses keep negative centres correct.
		/// </summary>
		public static string GenSomFilter(double x, double y, double r) {
			return JoinConditions( "and"
				, "not(_SOM_X is null)"
				, "not(_SOM_Y is null)"
				, "_SOM_X<>0 or _SOM_Y<>0"
				, String.Format( "(_SOM_X-({0}))*(_SOM_X-({0}))+(_SOM_Y-({1}))*(_SOM_Y-({1})) < {2}*{2}"
					, (int)(x * 1000), (int)(y * 1000), (int)(r * 1000) ) );
		}

		/// <summary>
		/// 条件式を結合します
		/// </summary>
		/// <param name="joinOp">結合に使う演算子(and か or)</param>
		/// <param name="strings">結合する条件式の配列</param>
		/// <returns>結合された条件式、条件式が0ならString.Empty／1ならその条件式そのまま</returns>
		public static string JoinConditions(string joinOp, params string[] strings) {
			List<string> result = new List<string>( );
			foreach (string s in strings) {
				string v = s.Trim( );
				if (v != String.Empty) result.Add( v );
			}
			// Blank entries have been dropped. With nothing left the result is empty, and with one
			// entry it comes back without brackets. Otherwise each entry is bracketed and they are
			// joined with spaces, which also keeps an inner or from binding to the outer and:
			// ("and", "a", " ", "b or c") gives (a) and (b or c).
			if (result.Count < 1) return String.Empty;
			if (result.Count == 1) return result[0];

			for (int i = 0; i < result.Count; i++) {
				result[i] = String.Format( "({0})", result[i] );
			}
			joinOp = String.Format( " {0} ", joinOp );
			return String.Join( joinOp, result.ToArray( ) );
		}
		/// <summary>
		/// DataTableとDataViewの生成順を気にしない
		///  DataTableをバインドします． 失敗した場合は2回まで再試行します
		/// </summary>
		/// <param name="view">DataView</param>
		/// <param name="table">DataTable</param>
		public static void SetDataTableFailSafe(DataView view, DataTable table) {
			// The same assignment is tried up to three times; only an InvalidOperationException
			// leads to another try, and a failure on the third try propagates.
			try {
				view.Table = table;
			}
			catch (InvalidOperationException) {
				try {
					view.Table = table;
				}
				catch (InvalidOperationException) {
					view.Table = table;
				}
			}
		}
	}

	/// <summary>
	/// ビューのパラメータを保存して、Dispose時にリストアする
	/// </summary>
	class ViewParamAutoReset : IDisposable {
		private DataView _view;
		private string _RowFilter;
		private string _Sort;

		public ViewParamAutoReset(DataView view) {
			_view = view;
			_RowFilter = view.RowFilter;
			_Sort = view.Sort;
		}
		#region IDisposable メンバ

		public void Dispose() {
			if (_RowFilter != _view.RowFilter) _view.RowFilter = _RowFilter;
			if (_Sort != _view.Sort) _view.Sort = _Sort;
		}

		#endregion
	}
	/// <summary>
	/// 行を比較します
	/// </summary>
	public class RowChecker {
		protected string[] _KeyColumns = new string[0];
		protected string[] _CompColumns = new string[0];

		public RowChecker() {
		}
		public RowChecker(string[] keyCols, string[] compCols) {
			_KeyColumns = keyCols;
			_CompColumns = compCols;
		}
		/// <summary>
		/// キーカラムを設定する
		/// </summary>
		public string[] KeyColumns { get { return _KeyColumns; } set { _KeyColumns = value; } }
		/// <summary>
		/// 比較するカラムを設定する
		/// </summary>
		public string[] CompColumns { get { return _CompColumns; } set { _CompColumns = value; } }

		/// <summary>
		/// 行比較条件を比較する
		/// </summary>
		/// <param name="rDst">基本的には変更する方のデータ行</param>
		/// <param name="rSrc">基本的には変更先基準のデータ行</param>
		/// <returns>追加する動作ならAdd、削除する動作ならDelete、更新する動作ならUpdate、なにもしないならNoneを返却する。</returns>
		public RowCompResult Comp(DataRow rDst, DataRow rSrc) {
			if (_KeyColumns.Length < 1) throw new InvalidOperationException("比較できません。KeyColumnが必要です。");
			//キーを比較してコピーか削除を行う
			RowCompResult operation = RowCompResult.None;
			foreach (string col in _KeyColumns) {
				Object vSrc = rSrc[col];
				Object vDst = rDst[col];
				// Where key values differ, strings are upper-cased before comparing, so keys that
				// differ only in case count as equal. The first key where the source sorts lower
				// gives Add, and the first where it sorts higher gives Delete; for source abc and
				// destination ABD, ABC compared to ABD is negative, so the result is Add.
				if (vDst != vSrc) {
					if (vSrc is string && vDst is string) {
						vSrc = ((string)vSrc).ToUpper();
						vDst = ((string)vDst).ToUpper();
					}
					IComparable szSrc = (IComparable)vSrc;
					int ret = szSrc.CompareTo( vDst );
					if (ret < 0) {
						operation = RowCompResult.Add;
						break;
					}
					else if (0 < ret) {
						operation = RowCompResult.Delete;
						break;
					}
				}
			}
			// Value columns are checked only when every key matched; the first value that differs
			// by Equals gives Update, and with no difference the result stays None.
			if (operation == RowCompResult.None) {
				foreach (string col in _CompColumns) {
					Object vSrc = rSrc[col];
					Object vDst = rDst[col];
					if (vSrc == null) {
						if (vDst == null) continue;
						operation = RowCompResult.Update;
						break;
					}
					else {
						if (!vSrc.Equals( vDst )) {
							operation = RowCompResult.Update;
							break;
						}
					}
				}
			}
			return operation;
		}
	}

	/// <summary>
	/// データベースをアクセスするクラス
	/// </summary>
	public class TableAccessor : IDisposable {

		#region ■フィールド定義■

		static protected DbProviderFactory _Fact;
		protected DbConnection _conn;
		protected DbDataAdapter _adapter;
		protected DbCommandBuilder _commandBuilder;
		protected String _tableName;
		protected DataTable _table;
		#endregion

		#region ■静的コンストラクタ■
		static TableAccessor() {
			_Fact = DatabaseObjectBuilder.GetProviderFactory( );
		}
		#endregion


		#region ■アダプタ作成■
		/// <summary>
		/// 指定したテーブルの全件を取得するアダプタを作成します。
		/// </summary>
		/// <param name="conn">DBコネクション</param>
		/// <param name="tableName">テーブル名</param> 
		/// <returns>作成したアダプタ</returns>
		protected virtual DbDataAdapter _createAdapter(DbConnection conn, string tableName) {
			DbDataAdapter adp = _Fact.CreateDataAdapter( );
			lock (conn) {
				adp.SelectCommand = conn.CreateCommand( );
				adp.SelectCommand.CommandText = String.Format("select * from {0}", tableName);
			}
			return adp;
		}

		protected DataTable _createTable(string tableName) {
			return new DataTable( tableName );
		}
		/// <summary>
		/// 内部状態を初期化した状態で保持アダプタを返します
		///  ConnectionプロパティやTableNameを設定していなかったら、例外をスローします
		/// </summary>
		/// <returns>保持しているアダプタ</returns>
		protected DbDataAdapter _getAdapter() {
			// The adapter is built once and then reused. Any older command builder is disposed,
			// and a new one is attached that supplies the insert, update and delete commands the
			// adapter needs for Update.
			if (_adapter == null) {
				if (_conn == null) throw new InvalidOperationException("Connectionを設定しないとこの操作はできません(" + _tableName + ")");
				if (_tableName == null) throw new InvalidOperationException("TableNameを設定しないとこの操作はできません");
				if (_commandBuilder != null) _commandBuilder.Dispose( );
				lock (_conn) {
					_adapter = _createAdapter( _conn , _tableName );
				}
				_commandBuilder = _Fact.CreateCommandBuilder( );
				_commandBuilder.DataAdapter = _adapter;
			}
			return _adapter;
		}
		#endregion

		public TableAccessor() {
		}
		public TableAccessor(DbConnection conn, string tableName) {
			_conn = conn;
			_tableName = tableName;
		}

		public DbConnection Connection {
			get { return _conn; }
			set {
				// Assigning the same connection does nothing. A different one disposes the
				// adapter, command builder and table, so they are rebuilt against the new
				// connection on next use; TableName works the same way.
				if (_conn == value) return;
				Dispose( );
				_conn = value;
			}
		}
		public string TableName {
			get { return _tableName; }
			set {
				if (_tableName == value) return;
				Dispose( );
				_tableName = value;
			}
		}

		public DataTable Table {
			get {
				if (_table == null) {
					if (_tableName == null) throw new InvalidOperationException("TableNameを設定しないとこの操作はできません");
					_table = _createTable(_tableName);
					lock (Connection) {
						_getAdapter().Fill( _table );
					}
				}
				return _table;
			}
		}

		/// <summary>
		/// DataAdapterのUpdateを呼び出す
		/// </summary>
		public void Update() {
			lock (Connection) {
				// Reading Table here fills it first if needed; the adapter then writes back the
				// rows added, changed or deleted since the last fill or update.
				_getAdapter().Update( Table );
			}
		}
		/// <summary>
		/// DataAdapterのFillを呼び出す
		/// </summary>
		public void Fill() {
			// An existing table is cleared and refilled rather than replaced, so views bound to
			// that DataTable instance stay attached.
			if (_table == null) _table = _createTable(_tableName);
			else _table.Clear( );
			lock (Connection) {
				_getAdapter().Fill( _table );
			}
		}


		#region IDisposable メンバ

		/// <summary>
		/// Only the objects this accessor built are released. _conn and _tableName stay set, so a
		/// later Table or Fill call rebuilds everything.
		/// </summary>
		public void Dispose() {
			if (_commandBuilder != null) {
				_commandBuilder.Dispose( );
				_commandBuilder = null;
			}
			if (_adapter != null) {
				_adapter.Dispose( );
				_adapter = null;
			}
			if (_table != null) {
				_table.Dispose( );
				_table = null;
			}
		}

		#endregion
	}
}
