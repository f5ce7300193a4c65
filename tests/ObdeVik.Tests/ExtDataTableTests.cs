/*
 * Fills a two-column DataTable from flat and nested dictionaries and a dictionary of arrays, then
 * checks the rows and that every column is read-only.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtDataTableTests
    {
        [Fact]
        public void FillsATableFromDictionariesAndLists()
        {
            var dt = new DataTable();
            dt.AddColumnsFromList(new List<string> { "Name", "Value" });
            // "Other" has no column and is dropped, and the missing Name gets "".
            dt.AddFromDictionary(new Dictionary<string, string> { { "Value", "1" }, { "Other", "x" } });
            // Inner dictionaries become lines in the order given, 5 before 2. Outer keys, like 7
            // below, are not stored, and the empty dictionary adds no row.
            dt.AddFromDictionary(new Dictionary<int, Dictionary<string, string>>
            {
                { 5, new Dictionary<string, string> { { "Name", "b" } } },
                { 2, new Dictionary<string, string> { { "Name", "c" }, { "Value", "3" } } }
            });
            dt.AddRowsFromDictionary(new Dictionary<long, string[]> { { 7, new[] { "d", "4" } } });
            dt.AddFromDictionary(new Dictionary<string, string>());
            dt.SetAllColumnsReadOnly(true);

            Assert.Equal(4, dt.Rows.Count);
            Assert.Equal(new object[] { "", "1" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "b", "" }, dt.Rows[1].ItemArray);
            Assert.Equal(new object[] { "c", "3" }, dt.Rows[2].ItemArray);
            Assert.Equal(new object[] { "d", "4" }, dt.Rows[3].ItemArray);
            Assert.True(dt.Columns[0].ReadOnly && dt.Columns[1].ReadOnly);
        }
    }
}
