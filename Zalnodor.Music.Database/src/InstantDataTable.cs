/*
 * Builds an EasyTable in one constructor call: string comparisons are set to ignore case, then the
 * name is set and SetupColumns installs the given columns.
 */
using System.Data;

namespace Zalnodor.Music.Database
{
    /// <summary>
    /// このDataTableは、DataColumnを使ってスキーマを構築します。
    /// </summary>
    public class InstantDataTable : EasyTable
    {
        public InstantDataTable(string tableName, params DataColumn[] columns)
            : base()
        {
            CaseSensitive = false;
            TableName = tableName;
            SetupColumns(columns);
        }
    }
}
