/*
 * Refills a CheckedListBox several times and checks which entries stay checked. With the flag
 * true, checks carry over to entries present before and after a refill, and new entries come in
 * unchecked. Empty or null input clears the box unless appending.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtCheckedListBoxTests
    {
        [Fact]
        public void KeepsChecksAcrossRefills()
        {
            var clb = new CheckedListBox();
            clb.FromList(new List<string> { "a", "b", "c" }, false);
            clb.SetAllItemsChecked(true);
            clb.SetItemChecked(1, false);
            Assert.Equal(new List<string> { "a", "c" }, clb.GetCheckedList());
            // Names passed in are excluded, so "a" is left out although it is checked.
            Assert.Equal(new List<string> { "c" }, clb.GetCheckedList(new List<string> { "a" }));

            clb.FromDictionary(new Dictionary<string, string> { { "c", "" }, { "d", "" } }, true);
            Assert.Equal(new object[] { "c", "d" }, clb.Items.AsArray());
            Assert.Equal(new List<string> { "c" }, clb.GetCheckedList());

            // "c" is already listed, so only "e" is added.
            clb.AppendFromDictionary(new Dictionary<string, string> { { "e", "" }, { "c", "" } }, true);
            Assert.Equal(new object[] { "c", "d", "e" }, clb.Items.AsArray());
            Assert.Equal(new List<string> { "c" }, clb.GetCheckedList());

            // Only the inner dictionary under the first key, 1, fills the box, so "g" is not
            // listed.
            clb.FromDictionary(new Dictionary<int, Dictionary<string, string>>
            {
                { 1, new Dictionary<string, string> { { "c", "1" }, { "f", "2" } } },
                { 2, new Dictionary<string, string> { { "g", "3" } } }
            }, true);
            Assert.Equal(new object[] { "c", "f" }, clb.Items.AsArray());
            Assert.Equal(new List<string> { "c" }, clb.GetCheckedList());

            // With false, the check on "c" is not carried over.
            clb.FromList(new List<string> { "c" }, false);
            Assert.Empty(clb.GetCheckedList());
        }

        [Fact]
        public void EmptyInputClearsExceptWhenAppending()
        {
            var clb = new CheckedListBox();
            clb.FromList(new List<string> { "a" }, false);
            clb.AppendFromDictionary(null, true);
            Assert.Single(clb.Items);
            clb.FromDictionary(new Dictionary<string, string>(), true);
            Assert.Empty(clb.Items);
        }
    }
}
