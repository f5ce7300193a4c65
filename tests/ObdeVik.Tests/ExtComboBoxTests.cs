/*
 * Expects adding to skip a name already listed and deleting an absent name, "x", to change
 * nothing, so the list ends as b and c.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtComboBoxTests
    {
        [Fact]
        public void KeepsItemsWithoutDuplicates()
        {
            var cb = new ComboBox();
            cb.AddItemsFromList(new List<string> { "a", "b", "a" });
            cb.AddItem("b");
            cb.AddItem("c");
            cb.DeleteItem("a");
            cb.DeleteItem("x");
            Assert.Equal(new object[] { "b", "c" }, cb.Items.AsArray());
        }
    }
}
