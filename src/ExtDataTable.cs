/*
 * Extension methods that load columns and rows into a DataTable. Dictionary rows are matched to
 * columns by column name, and a name missing from the dictionary becomes an empty string through
 * GetValue. Each bulk add is wrapped in BeginLoadData and EndLoadData.
 */
using System.Collections.Generic;
using System.Data;

namespace ObdeVik
{
    public static class ExtDataTable
    {
        public static void AddFromDictionary(this DataTable dt, Dictionary<string, string> dic)
        {
            if (dic == null || dic.Count == 0) return;
            dt.BeginLoadData();
            // There is one slot per column, filled by ordinal, so the array follows the table's
            // column order and not the dictionary's order.
            var row = new string[dt.Columns.Count];
            row.Initialize();
            foreach (DataColumn col in dt.Columns)
                row[col.Ordinal] = dic.GetValue(col.ColumnName);
            dt.Rows.Add(row);
            dt.EndLoadData();
        }
        public static void AddFromDictionary(this DataTable dt, Dictionary<int, Dictionary<string, string>> dic)
        {
            if (dic == null || dic.Count == 0) return;
            dt.BeginLoadData();
            // Rows are added in key enumeration order, and the int keys are not stored in the
            // table.
            foreach (int idic in dic.Keys)
            {
                var d = dic[idic];
                AddFromDictionary(dt, d);
            }
            dt.EndLoadData();
        }
        public static void AddRowsFromDictionary(this DataTable dt, Dictionary<long, string[]> dic)
        {
            if (dic == null || dic.Count == 0) return;
            dt.BeginLoadData();
            foreach (long l in dic.Keys)
            {
                // Each array becomes the row's item array, so it must not hold more values than
                // the table has columns.
                dt.Rows.Add(dic[l]);
            }
            dt.EndLoadData();
        }
        public static void AddColumnsFromList(this DataTable dt, List<string> l)
        {
            foreach (var col in l)
                dt.Columns.Add(col);
        }
        public static void SetAllColumnsReadOnly(this DataTable dt, bool readOnly)
        {
            foreach (DataColumn dc in dt.Columns)
                dc.ReadOnly = readOnly;
        }
    }
}
