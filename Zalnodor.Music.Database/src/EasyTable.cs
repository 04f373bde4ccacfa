/*
 * Extends DataTable with a schema taken from a column list and with builders that write SQL text
 * and parameters into a caller's DbCommand. SetupColumns runs first: it fills Columns, the primary
 * key and the auto-value list, which the TableNewRow handler uses to fill each new row. The
 * select, insert, update, delete and create builders skip EasyColumns of kind Work. Update and
 * delete also need a primary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

namespace Zalnodor.Music.Database {
    public class EasyTable : DataTable {

        protected static Dictionary<Type, string> _TypeNameMap;

        /// <summary>
        /// Starts as the shared static dictionary itself, not a copy, so adding entries through
        /// TypeNameMap changes the map for every table still on the default.
        /// </summary>
        protected IDictionary<Type, string> _typeNameMap = _TypeNameMap;

#region 自動生成値・自動計算値用の処理

        static EasyTable() {
            _TypeNameMap = new Dictionary<Type, string>();
            _TypeNameMap.Add(typeof(string), "TEXT");
            _TypeNameMap.Add(typeof(int), "INTEGER");
            _TypeNameMap.Add(typeof(uint), "INTEGER");
            _TypeNameMap.Add(typeof(long), "BIGINT");
            _TypeNameMap.Add(typeof(ulong), "BIGINT");
            _TypeNameMap.Add(typeof(bool), "BOOL");
            _TypeNameMap.Add(typeof(DateTime), "TIMESTAMP");
            // With this default map, a column whose DataType is not listed, such as double, makes
            // SetupCreateCommand throw KeyNotFoundException.
            _TypeNameMap.Add(typeof(byte[]), "BLOB");
        }

        /// <summary>
        /// Filled only by SetupColumns; columns added to Columns any other way never join it.
        /// </summary>
        protected List<EasyColumn> _autoValueColumns = new List<EasyColumn>();

        protected EasyColumn.RowChangeDelegate _changeHandler;

        protected bool _bRowChange_Processing;

#endregion

#region 自動生成値・自動計算値用の処理

        public EasyTable() : base() { TableNewRow += EasyTable_TableNewRow; }
        public EasyTable(string name) : base(name) { TableNewRow += EasyTable_TableNewRow; }


        public IDictionary<Type,string> TypeNameMap { 
            get { return _typeNameMap; }
            // Assigning null restores the shared default map rather than leaving the table without
            // one.
            set { _typeNameMap = (value == null ? _TypeNameMap : value); }
        }

        /// <summary>
        /// Runs when DataTable.NewRow() is called: GetDefaultValue is called with the new row for
        /// each auto-value column, in column order, and the result is stored in that column.
        /// </summary>
        protected void EasyTable_TableNewRow(object sender, DataTableNewRowEventArgs e) {
            EasyTable sd = sender as EasyTable;
            if (sd != null) {
                foreach (EasyColumn ec in sd._autoValueColumns) {
                    e.Row[ec] = ec.GetDefaultValue(e.Row);
                }
            }
        }

        private void EasyTable_RowChange(object sender, DataRowChangeEventArgs e) {
            if (e.Row.RowState != DataRowState.Added) return;
            if (this._bRowChange_Processing) return;

            _bRowChange_Processing = true;
            try {
                EasyTable sd = sender as EasyTable;
                if (sd != null) {
                    foreach (EasyColumn ec in sd._autoValueColumns) {
                    }
                }
            } finally {
                _bRowChange_Processing = false;
            }
        }

#endregion

        /// <summary>
        /// Replaces the whole schema: Columns and the auto-value list are cleared, then the columns
        /// are added in list order. A column joins the key only when its ColumnKind equals
        /// PrimaryKey exactly; a kind that combines PrimaryKey with another flag does not count.
        /// With no key column, PrimaryKey becomes an empty array and the update and delete builders
        /// throw.
        /// </summary>
        public void SetupColumns(IList<DataColumn> columns) {
            List<DataColumn> pkCols = new List<DataColumn>();
            Columns.Clear();
            _autoValueColumns.Clear();
            foreach (DataColumn dc in columns) {
                Columns.Add(dc);
                EasyColumn ec = dc as EasyColumn;
                if (ec != null) {
                    // AutoValue用
                    if (ec.IsAutoValue) _autoValueColumns.Add(ec);
                    // PrimaryKey用
                    if (ec.ColumnKind == ColumnKindType.PrimaryKey) pkCols.Add(dc);
                }
            }
            // ADO.NET then requires unique, non-null key values. With several key columns, as in
            // T_SONGATT, the combination must be unique.
            this.PrimaryKey = pkCols.ToArray();
        }

        /// <summary>
        /// Builds only the statement text and adds no parameters. Columns that are not EasyColumns
        /// are always selected; for T_TARGET the text is select [TARGET_ID], [TARGET_KIND], ...
        /// from [T_TARGET].
        /// </summary>
        public DbCommand SetupSelectCommand(DbCommand cmd) {
            if (TableName == null || TableName == "") {
                throw new InvalidOperationException("SetupSelectCommand()の実行するにはTableNameを設定しておく必要があります。");
            }

            List<string> colNames = new List<string>();
            foreach (DataColumn dc in this.Columns) {
                EasyColumn ec = dc as EasyColumn;
                if (ec == null || (ec.ColumnKind & ColumnKindType.Work) != ColumnKindType.Work) {
                    colNames.Add(string.Format("[{0}]", dc.ColumnName));
                }
            }

            cmd.CommandText = string.Format("select {1} from [{0}]", this.TableName, string.Join(", ", colNames.ToArray()));

            return cmd;
        }

        /// <summary>
        /// Adds one input parameter per stored column, named @ plus the column name and bound
        /// through SourceColumn to the row's Current value, so a DbDataAdapter can fill it from
        /// each added row. Parameters are appended, so the command should start with none; a second
        /// call on the same command duplicates them all.
        /// </summary>
        public DbCommand SetupInsertCommand(DbCommand cmd) {
            if (TableName == null || TableName == "") {
                throw new InvalidOperationException("SetupInsertCommand()の実行するにはTableNameを設定しておく必要があります。");
            }

            List<string> colNames = new List<string>();
            List<string> parameterNames = new List<string>();
            foreach (DataColumn dc in this.Columns) {
                EasyColumn ec = dc as EasyColumn;
                if (ec == null || (ec.ColumnKind & ColumnKindType.Work) != ColumnKindType.Work) {
                    colNames.Add(string.Format("[{0}]", dc.ColumnName));
                    parameterNames.Add(string.Format("@{0}", dc.ColumnName));

                    DbParameter pm = cmd.CreateParameter();
                    if (ec != null) {
                        pm.DbType = ec.GetDbType();
                    } else {
                        pm.DbType = DbType.Object;
                    }
                    pm.Direction = ParameterDirection.Input;
                    pm.ParameterName = "@" + dc.ColumnName;
                    pm.SourceVersion = DataRowVersion.Current;
                    pm.SourceColumn = dc.ColumnName;
                    cmd.Parameters.Add(pm);
                }
            }

            cmd.CommandText = string.Format("insert into [{0}] ({1}) values ({2})", TableName, string.Join(", ", colNames.ToArray()), string.Join(", ", parameterNames.ToArray()));

            return cmd;
        }

        public DbCommand SetupUpdateCommand(DbCommand cmd) {
            if (TableName == null || TableName == "") {
                throw new InvalidOperationException("SetupUpdateCommand()の実行するにはTableNameを設定しておく必要があります。");
            }

            if (PrimaryKey == null || PrimaryKey.Length < 1) {
                throw new InvalidOperationException("SetupUpdateCommand()の実行するにはPrimaryKeyを設定しておく必要があります。");
            }


            List<string> setParms = new List<string>();
            List<string> condParms = new List<string>();
            foreach (DataColumn dc in this.Columns) {
                EasyColumn ec = dc as EasyColumn;
                if (ec == null || (ec.ColumnKind & ColumnKindType.Work) != ColumnKindType.Work) {
                    DbType dt = DbType.Object;
                    if (ec != null) { dt = ec.GetDbType(); }

                    setParms.Add(string.Format("[{0}]=@set_{0}", dc.ColumnName));

                    DbParameter pm = cmd.CreateParameter();
                    pm.ParameterName = string.Format("@set_{0}", dc.ColumnName);
                    pm.Direction = ParameterDirection.Input;
                    pm.SourceVersion = DataRowVersion.Current;
                    pm.SourceColumn = dc.ColumnName;
                    cmd.Parameters.Add(pm);
                }
            }

            foreach (DataColumn dc in PrimaryKey) {
                condParms.Add(string.Format("[{0}] = @cnd_{0}", dc.ColumnName));

                DbParameter pm = cmd.CreateParameter();
                pm.ParameterName = string.Format("@cnd_{0}", dc.ColumnName);
                pm.Direction = ParameterDirection.Input;
                pm.SourceVersion = DataRowVersion.Original;
                pm.SourceColumn = dc.ColumnName;
                cmd.Parameters.Add(pm);
            }

            cmd.CommandText = string.Format(
                    "update [{0}] set {1} where ({2})",
                    TableName,
                string.Join(", ", setParms.ToArray()),
                TableUtilitiy.JoinConditions("and", condParms.ToArray())
            );

            return cmd;
        }

        public DbCommand SetupDeleteCommand(DbCommand cmd) {
            if (TableName == null || TableName == "") {
                throw new InvalidOperationException("SetupDeleteCommand()の実行するにはTableNameを設定しておく必要があります。");
            }

            if (PrimaryKey == null || PrimaryKey.Length < 1) {
                throw new InvalidOperationException("SetupDeleteCommand()の実行するにはPrimaryKeyを設定しておく必要があります。");
            }

            List<string> condParms = new List<string>();

            foreach (DataColumn dc in PrimaryKey) {
                condParms.Add(string.Format("[{0}] = @cnd_{0}", dc.ColumnName));

                DbParameter pm = cmd.CreateParameter();
                pm.ParameterName = string.Format("@cnd_{0}", dc.ColumnName);
                pm.Direction = ParameterDirection.Input;
                pm.SourceVersion = DataRowVersion.Original;
                pm.SourceColumn = dc.ColumnName;
                cmd.Parameters.Add(pm);
            }

            cmd.CommandText = string.Format(
                "delete from [{0}] where ({1})",
                TableName,
                TableUtilitiy.JoinConditions("and", condParms.ToArray())
            );

            return cmd;
        }

        /// <summary>
        /// Emits only unbracketed column names and type names, with no key, null or default
        /// clauses; for example, T_TARGET yields create table T_TARGET (TARGET_ID INTEGER, ...)
        /// when its columns use int and string.
        /// </summary>
        public DbCommand SetupCreateCommand(DbCommand cmd) {
            if (TableName == null || TableName == "") {
                throw new InvalidOperationException("SetupCreateCommand()の実行するにはTableNameを設定しておく必要があります。");
            }

            List<string> colNames = new List<string>();
            foreach (DataColumn dc in this.Columns) {
                EasyColumn ec = dc as EasyColumn;
                if (ec == null || (ec.ColumnKind & ColumnKindType.Work) != ColumnKindType.Work) {
                    string typeName = _typeNameMap[dc.DataType];
                    colNames.Add(string.Format("{0} {1}", dc.ColumnName, typeName));
                }
            }

            cmd.CommandText = string.Format("create table {0} ({1}) ;", this.TableName, string.Join(", ", colNames.ToArray()));

            return cmd;
        }

        /// <summary>
        /// Uses if exists, so dropping a table that is not there does not fail.
        /// </summary>
        public DbCommand SetupDropCommand(DbCommand cmd) {
            if (TableName == null || TableName == "") {
                throw new InvalidOperationException("SetupDropCommand()の実行するにはTableNameを設定しておく必要があります。");
            }

            cmd.CommandText = string.Format("drop table if exists {0}", this.TableName);

            return cmd;
        }


    }

}
