/*
 * Keeps a table of rows mirrored from a source DataView and, when a limit operation is attached,
 * caps that mirror either by row count or by the running total of one integer column. Refresh,
 * InsertAt, RemoveAt and ReplaceAt fall back to the base AutomaticTable behaviour when no
 * operation is set; otherwise they hand the table itself and its View to the operation. Output
 * rows are filled from the view in view order, so output position N is expected to match view row
 * N. Assigning LimitOperation cleans up the previous operation, resets the new one and subscribes
 * to its PropertyChange event. Changing a limit then triggers a full Reset.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization.Formatters.Soap;

namespace Zalnodor.Music.Database
{
  /// <summary>
  /// 上限つきの自動テーブル
  /// </summary>
  public class AutomaticLimitedTable : Zalnodor.Music.Database.AutomaticTable
  {
    /// <summary>
    /// 上限テーブル操作オペレーションインタフェース
    /// </summary>
    public interface ILimitOperation
    {
      /// <summary>
      /// テーブルを再度設定する
      /// </summary>
      /// <param name="outputTable"></param>
      /// <param name="inputView"></param>
      void Reset(DataTable outputTable, DataView inputView);

      /// <summary>
      /// 終了処理
      /// </summary>
      /// <param name="outputTable"></param>
      /// <param name="inputView"></param>
      void Cleanup(DataTable outputTable, DataView inputView);

      /// <summary>
      /// Raised by an operation when its limit changes; the owning table reacts by calling Reset on
      /// the same operation.
      /// </summary>
      event PropertyChangedEventHandler PropertyChange;

      /// <summary>
      /// Returns false when the operation rejects the insertion. LimitCountOperation rejects a
      /// position at or past its cap. LimitValueOperation rejects an append that would push the
      /// total over the limit.
      /// </summary>
      bool InsertAt(DataRow row, int pos, DataTable outputTable, DataView inputView);
      void RemoveAt(int pos, DataTable outputTable, DataView inputView);
      void ReplaceAt(DataRow newRow, int pos, DataTable outputTable, DataView inputView);
    }
    /// <summary>
    /// 制限個数オペレーション
    /// </summary>
    public class LimitCountOperation : ILimitOperation
    {
      private int _limitCount;
      /// <summary>
      /// The setter raises PropertyChange even when the value is unchanged, so every assignment
      /// makes the owning table rebuild through Reset.
      /// </summary>
      public int LimitCount
      {
        get { return _limitCount; }
        set
        {
          _limitCount = value;
          if (null != PropertyChange)
          {
            PropertyChange(this, new PropertyChangedEventArgs("LimitCount"));
          }
        }
      }

      public event PropertyChangedEventHandler PropertyChange;

      /// <summary>
      /// Copies each writable column by name from the view row; read-only output columns keep their
      /// own values. The view needs a column of the same name for every writable output column.
      /// </summary>
      private void copyRow(DataRow row, DataColumnCollection cols, DataRowView rowView)
      {
        foreach (DataColumn col in cols)
        {
          if (col.ReadOnly)
          { /*NOP*/ }
          else
          {
            row[col.ColumnName] = rowView[col.ColumnName];
          }
        }
      }
      /// <summary>
      /// Builds an output row from view row pos and appends it when pos is at or past the end,
      /// otherwise inserts it at pos. Because a ConstraintException is swallowed, the row count may
      /// stay the same, and callers compare counts to detect this.
      /// </summary>
      private void insViewToTable(DataTable outputTable, DataView inputView, int pos)
      {
        DataRowView rowView = inputView[pos];
        DataRow row = outputTable.NewRow();
        this.copyRow(row, outputTable.Columns, inputView[pos]);
        try
        {
          if (outputTable.Rows.Count <= pos)
          {
            outputTable.Rows.Add(row);
          }
          else
          {
            outputTable.Rows.InsertAt(row, pos);
          }
        }
        catch (ConstraintException)
        {
          // 制約違反は、ありうる。（引き継いだ行が『曲ID』が重複しているなど）。
          // 気にせず流すので、何もしない。
        }
      }
      /// <summary>
      /// 入力から出力へ設定しなおす
      /// </summary>
      /// <param name="outputTable">出力テーブル</param>
      /// <param name="inputView">入力ビュー</param>
      public void Reset(DataTable outputTable, DataView inputView)
      {
        // A null view counts as zero rows, so Reset trims the output to empty.
        int inputDataCount = inputView != null ? inputView.Count : 0;
        // The target row count is the smallest of view size, LimitCount and 9999; for example, 50
        // view rows with LimitCount 20 give 20.
        int setDataDomain = Math.Min(Math.Min(inputDataCount, LimitCount), 9999);
        int newRowCount = outputTable.Rows.Count;

        // 行の増減
        while ( setDataDomain != outputTable.Rows.Count)
        {
          if (setDataDomain < outputTable.Rows.Count)
          {
            outputTable.Rows.RemoveAt(outputTable.Rows.Count - 1);
          }
          else
          {
            newRowCount = outputTable.Rows.Count;
            insViewToTable(outputTable, inputView, outputTable.Rows.Count);
            // If the append was swallowed by a constraint violation, the count did not move, and
            // without this break the loop would retry the same row forever.
            if (newRowCount == outputTable.Rows.Count)
            {
              break;
            }
          }
        }
      }

      public void Cleanup(DataTable outputTable, DataView inputView)
      {
        // なにもしない
      }

      public bool InsertAt(DataRow row, int pos, DataTable outputTable, DataView inputView)
      {
        Boolean ret = true;

        // The cap is recomputed from the current view on every call, so it follows view changes
        // between calls.
        int setDataDomain = Math.Min(Math.Min(inputView.Count, this.LimitCount), 9999);
        // A position at or beyond the cap is rejected; the row is ignored
        // and the view row at pos is copied instead when accepted.
        if (setDataDomain <= pos)
        {
          ret = false;
        }
        if (ret)
        {
          insViewToTable(outputTable, inputView, pos);
        }
        // An accepted insertion can push the table one row over the cap; for example, cap 3 with 3
        // rows, inserting at 1 gives 4 rows and the last row is dropped.
        while (setDataDomain < outputTable.Rows.Count)
        {
          outputTable.Rows.RemoveAt(outputTable.Rows.Count - 1);
        }
        return ret;
      }
      /// <summary>
      /// After removal, the gap is refilled from the view at the index equal to the new row count;
      /// for example, with cap 3 and 5 view rows, removing row 0 leaves 2 rows and view row 2 is
      /// appended.
      /// </summary>
      public void RemoveAt(int pos, DataTable outputTable, DataView inputView)
      {
        int setDataDomain = Math.Min(Math.Min(inputView.Count, this.LimitCount), 9999);
        outputTable.Rows.RemoveAt(pos);
        while (outputTable.Rows.Count < setDataDomain)
        {
          int before = outputTable.Rows.Count;
          insViewToTable(outputTable, inputView, outputTable.Rows.Count);
          // Stops when a constraint violation kept the row out, since retrying the same view index
          // would not change the count.
          if (before == outputTable.Rows.Count)
          {
            break;
          }
        }
      }
      public void ReplaceAt(DataRow newRow, int pos, DataTable outputTable, DataView inputView)
      {
        DataRow row = outputTable.Rows[pos];
      }
    }

    /// <summary>
    /// 総量つきテーブル処理
    /// </summary>
    public class LimitValueOperation : ILimitOperation
    {
      /// <summary>
      /// Values in this column are unboxed as int, so the column must hold Int32 values; a DBNull
      /// counts as 0.
      /// </summary>
      private readonly string _limitValueColumnName;
      private long _limitValue;
      /// <summary>
      /// The setter raises PropertyChange on every assignment, which makes the owning table rebuild
      /// the output through Reset.
      /// </summary>
      public long LimitValue
      {
        get { return _limitValue; }
        set
        {
          _limitValue = value;
          if (null != PropertyChange)
          {
            PropertyChange(this, new PropertyChangedEventArgs("LimitValue"));
          }
        }
      }
      /// <summary>
      /// Running sum of the limit column over the rows now in the output table. InsertAt, RemoveAt,
      /// ReplaceAt and removeOver keep it in step, and Reset and Cleanup zero it.
      /// </summary>
      private long _summary;

      public event PropertyChangedEventHandler PropertyChange;

      public LimitValueOperation(string limitValueColumnName)
      {
        _limitValueColumnName = limitValueColumnName;
      }

      private void copyRow(DataRow row, DataColumnCollection cols, DataRowView rowView)
      {
        foreach (DataColumn col in cols)
        {
          if (col.ReadOnly)
          { /*NOP*/ }
          else
          {
            row[col.ColumnName] = rowView[col.ColumnName];
          }
        }
      }
      /// <summary>
      /// 入力から出力へ設定しなおす
      /// </summary>
      /// <param name="outputTable">出力テーブル</param>
      /// <param name="inputView">入力ビュー</param>
      public void Reset(DataTable outputTable, DataView inputView)
      {
        // Rebuilds from scratch: rows are appended in view order and filling stops at the first
        // row that does not fit or at 9999 rows. For example, with limit 10 and values 4, 5, 3,
        // the first two rows give 9, and the third would make 12, so the output keeps 2 rows.
        outputTable.Clear();
        _summary = 0;
        if (inputView == null)
        {
          return;
        }
        for (int i = 0; i < inputView.Count && i < 9999; ++i)
        {
          DataRowView rowView = inputView[i];
          DataRow newRow = outputTable.NewRow();
          copyRow(newRow, outputTable.Columns, rowView);
          if (!InsertAt(newRow, outputTable.Rows.Count, outputTable, inputView))
          { // 超過
            break;
          }
        }
      }

      /// <summary>
      /// Only the stored limit and total are zeroed; the limit field is written directly, so no
      /// PropertyChange is raised, and the table's rows are left as they are.
      /// </summary>
      public void Cleanup(DataTable outputTable, DataView inputView)
      {
        _limitValue = 0;
        _summary = 0;
      }

      /// <summary>
      /// 指定した場所の指定した行に挿入する。
      /// ただし、合計値を上回っていないこと。
      /// </summary>
      /// <param name="row"></param>
      /// <param name="pos"></param>
      /// <returns>true : 通常の挿入, 合計値以内に挿入した。　
      /// false : 超過挿入, 合計値を超過するように挿入した結果だった。呼出し側は必要に応じて挿入を中止しなければならない。(outputTableは追加された状態で戻る)</returns>
      public bool InsertAt(DataRow row, int pos, DataTable outputTable, DataView inputView)
      {
        // 容量を計算する
        int rowValue = 0;
        if (false == row.IsNull(_limitValueColumnName))
        {
          rowValue = (int)row[_limitValueColumnName];
        }
        // 挿入する
        if (outputTable.Rows.Count <= pos)
        { // 末尾に追加(Addを使用し、Rows.Countを変更させるのが目的)
          // An append may bring the total exactly up to the limit. A row that would exceed it is
          // not added, and the total is left unchanged.
          if (_limitValue < _summary + rowValue)
          { // 容量超過だったので戻る
            return false;
          }
          outputTable.Rows.Add(row);
          _summary += rowValue;
          return true;
        }
        else
        {
          // 挿入する
          outputTable.Rows.InsertAt(row, pos);

          // 容量調節
          _summary += rowValue;
          // An insertion before the end is always accepted, and rows are then dropped from the end
          // until the total fits. For example, with limit 10 and rows 4, 5, inserting 3 at 0 gives
          // 12, so the trailing 5 is removed and the total becomes 7.
          this.removeOver(outputTable);
          return true;
        }
      }

      /// <summary>
      /// Trims from the last row backwards, subtracting each removed row's value, and stops once
      /// the total is at or under the limit or the table is empty.
      /// </summary>
      private void removeOver(DataTable outputTable)
      {
        while (this._limitValue < this._summary
          && 0 < outputTable.Rows.Count)
        {
          int i = outputTable.Rows.Count - 1;
          DataRow row = outputTable.Rows[i];
          int rowValue = 0;
          if (false == row.IsNull(_limitValueColumnName))
          {
            rowValue = (int)row[_limitValueColumnName];
          }
          outputTable.Rows.RemoveAt(i);
          _summary -= rowValue;
        }
        // When trimming empties the table the running total is set back to zero.
        if (outputTable.Rows.Count < 1)
        {
          _summary = 0;
        }
      }

      /// <summary>
      /// 指定した場所の行を削除し、表示している行数よりも足りない場合は表示している行数まで足してしまう。
      /// </summary>
      /// <param name="pos"></param>
      public void RemoveAt(int pos, DataTable outputTable, DataView inputView)
      {
        // 削除の容量計算
        DataRow row = outputTable.Rows[pos];
        int rowValue = 0;
        if (false == row.IsNull(_limitValueColumnName))
        {
          rowValue = (int)row[_limitValueColumnName];
        }
        // 削除
        outputTable.Rows.RemoveAt(pos);

        // 容量調節
        _summary -= rowValue;

        // 右端以下を満たすまで
        for (int i = outputTable.Rows.Count; _summary < _limitValue && i < inputView.Count; ++i)
        {
          // 不足した分付け加える
          DataRowView viewRow = inputView[i];
          DataRow newRow = outputTable.NewRow();
          copyRow(newRow, outputTable.Columns, viewRow);

          // Refilling reads view rows starting at the current output count, which assumes the
          // output mirrors a prefix of the view. It stops at the end of the view, when the total
          // reaches the limit, or at the first row that would overflow.
          if (!InsertAt(newRow, outputTable.Rows.Count, outputTable, inputView))
          { // 超過
            break;
          }
        }
      }
      /// <summary>
      /// The old row's value is taken out of the total, and the row is overwritten in place with
      /// the view row at the same position; newRow is reused only as a variable for the refill
      /// rows. The result is then trimmed if over the limit, or refilled from the view if under it.
      /// </summary>
      public void ReplaceAt(DataRow newRow, int pos, DataTable outputTable, DataView inputView)
      {
        // 入れ替えの容量計算
        DataRow row = outputTable.Rows[pos];
        int rowValue = 0;
        if (false == row.IsNull(_limitValueColumnName))
        {
          rowValue = (int)row[_limitValueColumnName];
        }
        _summary -= rowValue;

        // 入れ替え
        row.BeginEdit();
        copyRow(row, outputTable.Columns, inputView[pos]);
        rowValue = 0;
        if (false == row.IsNull(_limitValueColumnName))
        {
          rowValue = (int)row[_limitValueColumnName];
        }
        _summary += rowValue;
        // Between BeginEdit and EndEdit the column writes form one edit, and the row's change
        // events and constraint checks are applied at EndEdit.
        row.EndEdit();

        // 容量調節
        if (_limitValue < _summary)
        {
          // Trimming starts from the last row, so the replaced row itself is removed only once
          // every row after it is gone.
          removeOver(outputTable);
          return;
        }

        // 右端以下を満たすまで
        for (int i = outputTable.Rows.Count; _summary < _limitValue && i < inputView.Count; ++i)
        {
          // 不足した分付け加える
          DataRowView viewRow = inputView[i];
          newRow = outputTable.NewRow();
          copyRow(newRow, outputTable.Columns, viewRow);

          if (!InsertAt(newRow, outputTable.Rows.Count, outputTable, inputView))
          { // 超過
            break;
          }
        }
      }
    }

    /// <summary>
    /// 上限オペレーション
    /// </summary>
    private ILimitOperation _limitOperation;

    /// <summary>
    /// 上限操作
    /// </summary>
    public ILimitOperation LimitOperation
    {
      // Assigning the same instance does nothing. Otherwise the old operation is unsubscribed and
      // cleaned up before the new one is reset and subscribed, so a Reset cannot trigger an event
      // handled by the old operation. Setting null leaves the current rows as they are.
      get { return _limitOperation; }
      set
      {
        if (_limitOperation == value)
        {
          return;
        }
        if (null != _limitOperation)
        {
          _limitOperation.PropertyChange -= new PropertyChangedEventHandler(_limitOperation_PropertyChange);
          _limitOperation.Cleanup(this, this.View);
        }
        _limitOperation = value;
        if (null != _limitOperation)
        {
          _limitOperation.Reset(this, this.View);
          _limitOperation.PropertyChange += new PropertyChangedEventHandler(_limitOperation_PropertyChange);
        }
      }
    }

    void _limitOperation_PropertyChange(object sender, PropertyChangedEventArgs e)
    {
      // The sender check ignores change events from any operation other than the one currently
      // attached.
      if (null != _limitOperation
        && _limitOperation == sender
        )
      {
        this._limitOperation.Reset(this, this.View);
      }
    }

    #region 初期化
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AutomaticLimitedTable()
    {
      // nop
    }
    /// <summary>
    /// ビュートのコンストラクタ
    /// </summary>
    /// <param name="view"></param>
    public AutomaticLimitedTable(DataView view)
      : base(view)
    { // nop
    }
    /// <summary>
    /// 指定した名称のテーブル
    /// </summary>
    /// <param name="name"></param>
    public AutomaticLimitedTable(string name)
      : base(name)
    {
      // nop
    }
    #endregion
    #region 表示と制限
    # region Public 表示と制限
    /// <SUMMARY>
    /// 表示を更新する
    /// </SUMMARY>
    public override void Refresh()
    {
      if (null == _limitOperation)
      { // 従来通り
        base.Refresh();
      }
      else
      { // 上限のオペレーションに従う
        // The table is cleared before Reset so that both operations start from an empty table;
        // with no View, the table stays empty.
        this.Clear();
        if (null != this.View)
        {
          _limitOperation.Reset(this, this.View);
        }
      }
    }
    public override Boolean InsertAt(DataRow row, int pos)
    {
      if (null == _limitOperation)
      { // 従来通り
        return base.InsertAt(row, pos);
      }
      else
      { // 上限のオペレーションに従う
        // A false return means the operation rejected the insertion.
        return this._limitOperation.InsertAt(row, pos, this, this.View);
      }
    }
    public override void RemoveAt(int pos)
    {
      if (null == _limitOperation)
      { // 従来通り
        base.RemoveAt(pos);
      }
      else
      { // 上限のオペレーションに従う
        this._limitOperation.RemoveAt(pos, this, this.View);
      }
    }
    public override void ReplaceAt(DataRow newRow, int pos)
    {
      if (null == _limitOperation)
      { // 従来通り
        base.ReplaceAt(newRow, pos);
      }
      else
      {
        this._limitOperation.ReplaceAt(newRow, pos, this, this.View);
      }
    }
    #endregion
    #endregion
  }
}
