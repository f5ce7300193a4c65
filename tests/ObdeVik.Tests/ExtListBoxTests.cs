/*
 * Checks that a ListBox takes items from a list, optionally cut down to bare file names, and that
 * its last line can be read and extended.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtListBoxTests
    {
        [Fact]
        public void AddsLinesOrFileNamesOnly()
        {
            var lb = new ListBox();
            // Windows and Unix paths are both cut to the name; "/x/c.txt" becomes a second
            // "c.txt", which is not added again.
            lb.AddItemsFromList(new List<string> { "C:\\data\\a.csv", "/home/u/b.xml", "c.txt", "/x/c.txt" }, true);
            // A null list adds nothing.
            lb.AddItemsFromList(null);
            Assert.Equal(new object[] { "a.csv", "b.xml", "c.txt" }, lb.Items.AsArray());
        }

        [Fact]
        public void ReadsAndExtendsTheLastLine()
        {
            var lb = new ListBox();
            Assert.Equal("", lb.GetLastLine(true));
            lb.AppendToLastLine("first");
            lb.AddItemsFromList(new List<string> { "second", "" });
            // With false the trailing empty item is returned; with true the last non-empty line
            // is.
            Assert.Equal("", lb.GetLastLine(false));
            Assert.Equal("second", lb.GetLastLine(true));
            lb.AppendToLastLine("end");
            Assert.Equal("firstsecondend", lb.ItemsToString());
        }
    }
}
