/*
 * Supplies typed column classes, a generic accessor that loads and saves one table through ADO.NET
 * adapters, and a table that mirrors a DataView. When an EasyColumn is constructed, it decides
 * whether its default is a plain value, an expression wrapped in ExpressionString, or a delegate
 * that GetDefaultValue evaluates later. Each column also maps its CLR type to a DbType.
 * TableAccessor creates its TDataTable lazily, builds an adapter from the table's own command
 * setup on first use, and can defer Update calls between SuspendUpdate and ResumeUpdate.
 * AutomaticTable copies its view's schema and rows, then keeps them in step by handling the view's
 * ListChanged events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalnodor.Utility;
using System.Data.Common;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// Marks a string as a column expression. Passed as the default to an EasyColumn constructor,
    /// it sets DataColumn.Expression, whereas a bare string would become a literal DefaultValue.
    /// </summary>
    public class ExpressionString
    {
        readonly string expression = "";
        public ExpressionString(string expression)
        {
            this.expression = expression;
        }

        public string String
        {
            get { return expression; }
        }
    }

    /// <summary>
    /// A column with a kind flag and a default that may be a fixed value, an expression or a
    /// delegate. Delegate defaults are not stored in DataColumn.DefaultValue, so ADO.NET does not
    /// apply them on its own; callers get them through GetDefaultValue.
    /// </summary>
    public class EasyColumn : DataColumn
    {
        public delegate object DefaultValueDelegate();
        public delegate object RowChangeDelegate(System.Data.DataRow row);

        /// <summary>
        /// One map shared by every column and filled once by the static constructor. Each instance
        /// starts out pointing at it through _dbTypeMap.
        /// </summary>
        protected static Dictionary<Type,DbType> _DbTypeMap;
        protected ColumnKindType _columKind;
        protected DefaultValueDelegate _getDefault;
        /// <summary>
        /// Assigning null restores the shared map rather than leaving the column with none. A map
        /// that is passed in is held by reference.
        /// </summary>
        public System.Collections.Generic.IDictionary<Type, DbType> DbTypeMap
        {
            get
            {
                return _dbTypeMap;
            }
            set
            {
                if (value == null)
                    _dbTypeMap = _DbTypeMap;
                else
                    _dbTypeMap = value;
            }
        }
        /// <summary>
        /// Registers eight CLR types. A column whose DataType is not among them has no entry.
        /// </summary>
        static EasyColumn()
        {
            _DbTypeMap = new Dictionary<Type, DbType>();
            _DbTypeMap.Add(typeof(string), DbType.String);
            _DbTypeMap.Add(typeof(int), DbType.Int32);
            _DbTypeMap.Add(typeof(uint), DbType.UInt32);
            _DbTypeMap.Add(typeof(long), DbType.Int64);
            _DbTypeMap.Add(typeof(ulong), DbType.UInt64);
            _DbTypeMap.Add(typeof(bool), DbType.Boolean);
            _DbTypeMap.Add(typeof(DateTime), DbType.DateTime);
            _DbTypeMap.Add(typeof(byte[]), DbType.Binary);
        }

        /// <summary>
        /// Set only when the constructor's default is a RowChangeDelegate. In GetDefaultValue it
        /// takes precedence over _getDefault.
        /// </summary>
        protected internal RowChangeDelegate _getRowChangedValue;
        protected System.Collections.Generic.IDictionary<Type, DbType> _dbTypeMap=_DbTypeMap;
        public EasyColumn() { }
        /// <summary>
        /// The kind decides nullability, and the default is classified in a fixed order:
        /// RowChangeDelegate, then DefaultValueDelegate, then ExpressionString. Anything else, null
        /// included, goes to DataColumn.DefaultValue. For example, new IntColumn("N",
        /// ColumnKindType.Work, 0) gets AllowDBNull false and DefaultValue 0; adding AllowNull to
        /// the kind would make it nullable.
        /// </summary>
        public EasyColumn(string name, System.Type type, ColumnKindType kind, object oDefault)
            : base(name, type)
        {
            // Only the AllowNull bit is tested, so PrimaryKey or Work flags on their own leave the
            // column non-nullable.
            if ((kind & ColumnKindType.AllowNull) != 0)
                this.AllowDBNull = true;
            else
                this.AllowDBNull = false;
            _columKind = kind;

            if (oDefault is RowChangeDelegate)
                _getRowChangedValue = (RowChangeDelegate)oDefault;
            
            else
            if (oDefault is DefaultValueDelegate)
                _getDefault = (DefaultValueDelegate)oDefault;
            else
                if (oDefault is ExpressionString)
                    base.Expression = ((ExpressionString)oDefault).String;
                else
                    base.DefaultValue = oDefault;
        }
        public virtual ColumnKindType ColumnKind
        {
            get { return _columKind; }
        }
        /// <summary>
        /// Looks up the column's DataType in the shared static map. A type outside the eight
        /// registered ones throws KeyNotFoundException.
        /// </summary>
        public virtual DbType GetDbType()
        {
            return _DbTypeMap[this.DataType];
        }
        /// <summary>
        /// Uses the same precedence as the constructor. The row delegate receives the row, the
        /// parameterless delegate is called afresh on each request, and otherwise the stored
        /// DefaultValue is returned.
        /// </summary>
        public virtual object GetDefaultValue(System.Data.DataRow row)
        {
            if (_getRowChangedValue != null)
                return _getRowChangedValue(row);
            if (_getDefault != null)
                return _getDefault();
            return base.DefaultValue;
        }
        /// <summary>
        /// True when the column supplies its own value: either delegate is set, or DefaultValue is
        /// neither null nor DBNull. An IntColumn declared with default 0 counts as automatic. A
        /// StrColumn with no default does not, and neither does an expression-only column.
        /// </summary>
        public bool IsAutoValue
        {
            get
            {
                if (_getRowChangedValue != null || _getDefault != null 
                    || DefaultValue != null && !(DefaultValue is System.DBNull))
                return true;
                return false;
            }
        }
    }

    /// <summary>
    /// Every overload funnels into the (name, kind, default) constructor. Overloads without a kind
    /// use ColumnKindType.Normal, and those without a default pass null; the sibling column classes
    /// below follow the same pattern.
    /// </summary>
    public class IntColumn : EasyColumn
    {
        public IntColumn(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(int), kind, oDefault) { }
        public IntColumn(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public IntColumn(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        /// <summary>
        /// The int is boxed, and the base constructor stores it as a plain DefaultValue.
        /// </summary>
        public IntColumn(string name,int oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public IntColumn(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public IntColumn() { }
    }
    public class UIntColumn : EasyColumn
    {
        public UIntColumn(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(uint), kind, oDefault) { }
        public UIntColumn(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public UIntColumn(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public UIntColumn(string name, uint oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public UIntColumn(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public UIntColumn() { }
    }
    public class Int64Column : EasyColumn
    {
        public Int64Column(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(long), kind, oDefault) { }
        public Int64Column(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public Int64Column(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public Int64Column(string name, long oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public Int64Column(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public Int64Column() { }
    }
    /// <summary>
    /// There is no typed string-default overload, so a string default binds to the object overload
    /// and becomes a literal DefaultValue. An expression must therefore be wrapped in
    /// ExpressionString.
    /// </summary>
    public class StrColumn : EasyColumn
    {
        public StrColumn(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(string), kind, oDefault) { }
        public StrColumn(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public StrColumn(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public StrColumn(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public StrColumn() { }
    }
    public class BoolColumn : EasyColumn
    {
        public BoolColumn(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(bool), kind, oDefault) { }
        public BoolColumn(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public BoolColumn(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public BoolColumn(string name, bool oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public BoolColumn(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public BoolColumn() { }
    }
    /// <summary>
    /// Maps to DbType.DateTime through the shared map.
    /// </summary>
    public class DateColumn : EasyColumn
    {
        public DateColumn(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(DateTime), kind, oDefault) { }
        public DateColumn(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public DateColumn(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public DateColumn(string name, DateTime oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public DateColumn(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public DateColumn() { }
    }
    /// <summary>
    /// byte[] maps to DbType.Binary through the shared map.
    /// </summary>
    public class BlobColumn : EasyColumn
    {
        public BlobColumn(string name, ColumnKindType kind, object oDefault)
            : base(name, typeof(byte[]), kind, oDefault) { }
        public BlobColumn(string name, ColumnKindType kind)
            : this(name, kind, null) { }
        public BlobColumn(string name, object oDefault)
            : this(name, ColumnKindType.Normal, oDefault) { }
        public BlobColumn(string name)
            : this(name, ColumnKindType.Normal, null) { }
        public BlobColumn() { }
    }

    /// <summary>
    /// The base constructor calls getColumns before the derived constructor body runs. An override
    /// must therefore build its columns without relying on fields assigned in that body.
    /// </summary>
    public abstract class TemplateDataTable : EasyTable
    {
        abstract protected DataColumn[] getColumns();
        public TemplateDataTable()
            : base()
        {
            this.SetupColumns(getColumns());
        }
    }

    /// <summary>  
    /// 各テーブルを操作するクラスのテンプレートクラス。  
    /// TDataTableにテーブルオブジェクトの型を入れて使用する。
    /// </summary>  
    public partial class TableAccessor<TDataTable> : ITableAccessor, IDisposable where TDataTable : EasyTable, new()
    {
        public bool Disabled = false;
        /// <summary>
        /// Because this field is static in a generic class, each TDataTable type gets its own
        /// factory, obtained once for that closed type.
        /// </summary>
        protected static DbProviderFactory _Fact = DatabaseObjectBuilder.GetProviderFactory();
        protected DbConnection _conn = null;
        public event EventHandler AfterFill;
        /// <summary>
        /// Builds the adapter on the first call and caches it, and throws when no connection is
        /// set. Assigning Connection later does not rebuild the adapter, so it keeps the commands
        /// made from the earlier connection.
        /// </summary>
        public DbDataAdapter _getAdapter()
        {
            if (_adapter == null)
            {
                if (_conn == null)
                {
                    throw new InvalidOperationException(string.Format("Connectionを設定しないとこの操作はできません({0})", _table.TableName));
                }
                _adapter = _createAdapter(_conn);
            }
            return _adapter;
        }
        protected DbDataAdapter _adapter;
        /// <summary>
        /// テーブル定義から SELECT/INSERT/UPDATE/DELETE コマンドを持つアダプタを作る
        /// </summary>
        protected DbDataAdapter _createAdapter(DbConnection conn)
        {
            // Reading Table creates the table if needed. The four commands then come from the
            // TDataTable's own Setup*Command methods, each built on a command created from the
            // given connection.
            EasyTable table = (EasyTable)this.Table;
            DbDataAdapter adapter = _Fact.CreateDataAdapter();
            adapter.SelectCommand = table.SetupSelectCommand(conn.CreateCommand());
            adapter.InsertCommand = table.SetupInsertCommand(conn.CreateCommand());
            adapter.UpdateCommand = table.SetupUpdateCommand(conn.CreateCommand());
            adapter.DeleteCommand = table.SetupDeleteCommand(conn.CreateCommand());
            return adapter;
        }
        private static TableAccessor<TDataTable> Create(DbConnection conn)
        {
            return new TableAccessor<TDataTable>(conn);
        }
        protected TDataTable _createTable()
        {
            return new TDataTable();
        }
        protected TDataTable _table = null;
        /// <summary>
        /// Suspension state: a flag, plus a count of the Update calls that arrived while the flag
        /// was set.
        /// </summary>
        protected bool _bUpdateSuspending = false;
        protected int _nUpdateSuspendCount = 0;

        public TableAccessor(){ }
        public TableAccessor(DbConnection conn){ _conn = conn; }
        public DbConnection Connection
        {
            get
            {
                return _conn;
            }
            set
            {
                if (_conn == value) return;
                _conn = value;
            }
        }
        public string TableName
        {
            get{ return _table.TableName;}
        }
        public DataTable Table
        {
            get
            {
                // Creates the TDataTable on the first read and returns the same instance
                // afterwards.
                if (_table == null) _table = this._createTable();
                return _table;
            }
        }

        public void Update()
        {
            // While suspended, the call is only counted, and the changes stay pending in the
            // table.
            if(_bUpdateSuspending){
                _nUpdateSuspendCount++;
                return;
            }

            // Locking on the connection object keeps accessors that share one connection from
            // running adapter work at the same time. With no connection set, the lock statement
            // throws ArgumentNullException.
            lock (Connection)
            {
                this._getAdapter().Update(Table);
            }
        }
        public void Fill()
        {
            // Clearing the table instead of replacing it keeps the same instance across reloads,
            // so anything bound to Table sees the new rows.
            if (_table == null)
            {
                _table = this._createTable();
            }
            else
            {
                _table.Clear();
            }
            lock (Connection)
            {
                this._getAdapter().Fill(_table);
            }
            // AfterFill is raised only after the adapter's Fill has returned without throwing.
            if(AfterFill!=null)
                AfterFill(this, new EventArgs());
        }
        public void SuspendUpdate()
        {
            // This is a single flag, not a counter, so two SuspendUpdate calls are ended by one
            // ResumeUpdate.
            _bUpdateSuspending = true;
            
        }
        public void ResumeUpdate(bool bCommit)
        {
            if(_bUpdateSuspending)
            {
                // Acts only when at least one Update was deferred. For example, three Update calls
                // while suspended set the count to 3 and lead to one adapter Update. With no
                // deferred Update, nothing is saved or rejected, even when bCommit is false.
                if(0<_nUpdateSuspendCount)
                {
                    if(bCommit)
                    {
                        lock (Connection)
                        {
                            this._getAdapter().Update(Table);
                        }
                    }
                    else
                    {
                        // RejectChanges undoes every change since the table's last AcceptChanges,
                        // not only those made during the suspension.
                        Table.RejectChanges();
                    }
                    _nUpdateSuspendCount=0;
                }
                _bUpdateSuspending = false;
            }
        }
        /// <summary>
        /// Unlike Table, this does not create the table, so it is null until Table or Fill has run,
        /// and again after Dispose.
        /// </summary>
        public TDataTable TableDirect
        {
            get
            {
                return _table;
            }
        }

        /// <summary>
        /// Releases the adapter and the table and nulls them. A later Table read or Fill then
        /// builds a fresh table, and _getAdapter builds a fresh adapter. The connection is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
            if (_adapter != null)
            {
                _adapter.Dispose();
                _adapter = null;
            }

            if (_table != null)
            {
                _table.Dispose();
                _table = null;
            }
        }
    }

    /// <summary>
    /// DataViewをテーブルとして使えるようにする
    /// </summary>
    ///
    /// <example>
    /// AutomaticTable view =new AutomaticTable(table.DefaultView);
    /// DataView filteredView=new DataView(view);
    /// filteredView.RowFilter ="FILE_EXT='wma'";
    /// view.Apply(filteredView);
    /// </example>

    public class AutomaticTable : System.Data.DataTable
    {
        /// <summary>
        /// Null when unset or after the view is disposed; in both cases ResetSchema leaves this
        /// table empty.
        /// </summary>
        private System.Data.DataView _view;

        /// <summary>
        /// 内部的にnew出来るようにしてあります。
        /// </summary>
        public AutomaticTable():base()
        {
        }

        public AutomaticTable(System.Data.DataView view) : this()
        {
            View = view;
        }

        public AutomaticTable(string tableName):this()
        {
            this.TableName = tableName;
        } 

        public System.Data.DataView View
        {
            get { return _view; }
            set
            {
                // Assigning the current view again is a no-op. Otherwise the old view is unhooked
                // first so its events stop reaching this table, and the columns are rebuilt before
                // Refresh copies rows into them.
                if (Object.ReferenceEquals(_view, value)) return;

                unregisterEvents();
                _view = value;
                registerEvents();
                ResetSchema();
                Refresh();
            }
        }

        private void registerEvents()
        {
            if (_view != null)
            {
                _view.ListChanged+=new System.ComponentModel.ListChangedEventHandler(_view_ListChanged);
                _view.Disposed+=new EventHandler(_view_Disposed);
            }
        }

        private void unregisterEvents()
        {
            if (_view != null)
            {
                // Removing a freshly created delegate works because delegates compare equal by
                // target and method.
                _view.ListChanged-=new System.ComponentModel.ListChangedEventHandler(_view_ListChanged);
                _view.Disposed-=new System.EventHandler(_view_Disposed);
            }
        }

        /// <summary>
        /// Drops the view reference and the schema, leaving an empty table that follows no view.
        /// </summary>
        private void _view_Disposed(object sender, EventArgs e)
        {
            this.unregisterEvents();
            this._view = null;
            this.ResetSchema();
        }

        private void _view_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            System.Data.DataRow rowSrc = null;
            System.Data.DataRow rowDst = null;
            // Each handled row change is mirrored at the same index and followed by AcceptChanges,
            // so mirrored rows stay Unchanged instead of looking like pending edits.
            switch (e.ListChangedType) 
            {
                case System.ComponentModel.ListChangedType.PropertyDescriptorAdded:
                case System.ComponentModel.ListChangedType.PropertyDescriptorDeleted:
                case System.ComponentModel.ListChangedType.PropertyDescriptorChanged:
                    // A column change in the view rebuilds the schema. The Reset inside
                    // ResetSchema also removes the rows, and no Refresh follows in this case.
                    this.BeginInit();
                    this.ResetSchema();
                    this.EndInit();
                    break;

                case System.ComponentModel.ListChangedType.Reset://全てをリセットして最初から構築し直す
                    this.Refresh();
                    // After a full rebuild, AcceptChanges marks every copied row as Unchanged.
                    this.AcceptChanges();
                    break;

                case System.ComponentModel.ListChangedType.ItemMoved://ビューの中で順序入れ替え
                    // A move within the mirrored rows copies the row first, because Rows.RemoveAt
                    // discards the removed row's data. For example, with 5 rows, OldIndex 1 and
                    // NewIndex 3 remove position 1 and insert the copy at position 3 of the
                    // remaining 4.
                    if (e.OldIndex < this.Rows.Count)
                    {
                        if (e.NewIndex >= this.Rows.Count) goto case System.ComponentModel.ListChangedType.ItemDeleted;
                        rowDst = this.NewRow();
                        this.copyRow(rowDst, this.Rows[e.OldIndex]);
                        this.Rows.RemoveAt(e.OldIndex);
                        this.Rows.InsertAt(rowDst, e.NewIndex);
                        this.AcceptChanges();
                    }
                    else
                    {
                        // A move from an index that was never mirrored is handled as an insert of
                        // the view row at the new index.
                        if (e.NewIndex >= this.Rows.Count) break;
                        goto case System.ComponentModel.ListChangedType.ItemAdded;
                    }
                    break;

                case System.ComponentModel.ListChangedType.ItemAdded://ビューに要素が加わる
                    // An index equal to the row count appends the row, and one beyond it is
                    // ignored. The view already reflects the addition, so the source row is read
                    // from it at the new index.
                    if (this.Rows.Count < e.NewIndex) return;
                    rowSrc = _view[e.NewIndex].Row;
                    rowDst = this.NewRow();
                    this.copyRow(rowDst, rowSrc);
                    this.InsertAt(rowDst, e.NewIndex);
                    this.AcceptChanges();
                    break;

                case System.ComponentModel.ListChangedType.ItemChanged://ビューの要素が変更
                    // Copies the view row's values into the existing row at that index instead of
                    // swapping in a new row, so references to the mirrored row stay valid.
                    if (this.Rows.Count <= e.NewIndex) return;
                    rowSrc = _view[e.NewIndex].Row;
                    rowDst = this.NewRow();
                    this.copyRow(rowDst, rowSrc);
                    this.ReplaceAt(rowDst, e.NewIndex);
                    this.AcceptChanges();
                    break;

                case System.ComponentModel.ListChangedType.ItemDeleted:
                    // An index outside the mirrored rows is ignored.
                    if (this.Rows.Count <= e.NewIndex) return;
                    this.RemoveAt(e.NewIndex);
                    this.AcceptChanges();
                    break;
            }
        }

        /// <summary>
        /// ビューのスキーマをこのテーブルオブジェクトに設定します
        /// ここではブロパティに何も入っていませんでした。派生クラスで好きなだけどうぞ
        /// </summary>
        protected virtual void ResetSchema()
        {
            // Reset removes rows, columns and constraints first, so a null view, or a view without
            // a table, leaves this table empty.
            this.Reset();
            if (_view == null) return;
            if (_view.Table == null) return;

            DataTable table = _view.Table;


            // Each column is copied by name and type only: it is made nullable and gets no
            // expression. Computed columns in the source therefore become plain stored columns
            // here, and null values copy without error.
            foreach (DataColumn colorg in table.Columns)
            {
                DataColumn col = new DataColumn();
                col.ColumnName= colorg.ColumnName;
                col.DataType = colorg.DataType;
                col.AllowDBNull = true;
                this.Columns.Add(col);
            }
            // The key is rebuilt from the source table's primary key columns, matched by name. A
            // source without a key gives an empty key.
            DataColumn[] keys = new DataColumn[table.PrimaryKey.Length];
            foreach(int i in LoopContext.Counter(keys.Length))
            {
                keys[i] = this.Columns[table.PrimaryKey[i].ColumnName];
            }
            this.PrimaryKey = keys;
        }

        private void copyRow(System.Data.DataRow dst, System.Data.DataRow src)
        {
            // Copies each column of this table by name from the source row, skipping read-only
            // destination columns. The source must have every such name, since a missing one makes
            // the row indexer throw ArgumentException.
            foreach (System.Data.DataColumn col in this.Columns)
            {
                if (col.ReadOnly) continue;
                try
                {
                    if (!col.AllowDBNull)
                        src.IsNull(col.ColumnName);
                    dst[col] = src[col.ColumnName];
                }
                catch (System.NullReferenceException) { throw; }
            }            
        }

        /// <summary>
        /// ビューの内容をコピー
        /// 元テーブルのCopyToだと、ビューにしかない列がコピー出来なかったので。
        /// </summary>
        public virtual void Refresh()
        {
            // Rebuilds from scratch in view order, so the view's sort and RowFilter decide which
            // rows appear and where. Values are copied into new rows rather than shared with the
            // source table.
            this.Clear();
            if (_view == null) return;
            for (int i = 0; i < _view.Count; i++)
            {
                System.Data.DataRowView rowV = _view[i];
                // Copying stops at the first view row without an underlying row, leaving the rows
                // copied so far.
                if (rowV.Row == null) break;
                // newIndex equals the current count, so each row is appended.
                int newIndex = this.Rows.Count;
                System.Data.DataRow rowDst = this.NewRow();
                copyRow(rowDst, rowV.Row);
                // An insert that reports failure also ends the copy.
                if (!this.InsertAt(rowDst, newIndex)) break;
            }
        }

        /// <summary>
        /// 行の挿入でも、あとから使えるように
        /// 値がビューのカラムと合っているか不安
        /// また、単独テーブルとして使用する場合に、最後に追加できなかったのに予期せぬ値が挿入できるかも
        /// </summary>
        /// <param name="row"></param>
        /// <param name="pos"></param>
        public virtual bool InsertAt(System.Data.DataRow row, int pos)
        {
            
            int count = this.Rows.Count;
            try
            {
                // A position at or past the end appends the row. An earlier position inserts it
                // there and shifts the later rows down.
                if (count <= pos) 
                    {
                        this.Rows.Add(row);
                    }
                else
                    {
                        this.Rows.InsertAt(row, pos);
                    }
                return true;
            }
            catch(System.NullReferenceException)
            {
                if (this.Rows.Count <= pos)
                {
                    this.Rows.Add(row);
                }
                else
                {
                    this.Rows.InsertAt(row, pos);
                }
                throw;
            }
        }

        /// <summary>
        /// 行の削除でも、あとから使えるように
        /// </summary>
        /// <param name="pos"></param>
        public virtual void RemoveAt(int pos)
        {
            // Removal goes through the row collection, so it does not leave the row marked
            // Deleted.
            this.Rows.RemoveAt(pos);
        }

        /// <summary>
        /// 行のreplaceでも、あとから使えるように
        /// ここではテーブルが持つ行オブジェクト自体は入れ替えず、値のみコピーしています
        /// </summary>
        /// <param name="newRow"></param>
        /// <param name="pos"></param>
        public virtual void ReplaceAt(DataRow newRow, int pos)
        {
            DataRow oldRow = this.Rows[pos];
            // BeginEdit and EndEdit group the per-column writes, so the row raises its change
            // notification once instead of once per column.
            oldRow.BeginEdit();
            copyRow(oldRow, newRow);
            oldRow.EndEdit();
        }

        protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
        {

            // Adds nothing to the base handler. Derived classes can override this to react to
            // mirrored row changes.
            base.OnRowChanged(e);

        }

    }
}
