/*
 * Checks that ImportFrom replaces a strip's items with copies of another strip's menu items and
 * separators, keeping text, tooltip and click handler.
 */
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtContextMenuStripTests
    {
        /// <summary>
        /// Derived menu items are copied as well.
        /// </summary>
        private class CheckItem : ToolStripMenuItem { }

        [Fact]
        public void CopiesAMenuWithItsClickHandlers()
        {
            var source = new ContextMenuStrip();
            int clicks = 0;
            var open = new ToolStripMenuItem("Open", null, (s, e) => clicks++) { Name = "open", ToolTipText = "tip" };
            source.Items.Add(open);
            source.Items.Add(new ToolStripSeparator());
            source.Items.Add(new ToolStripMenuItem("Off") { Enabled = false });
            source.Items.Add(new ToolStripTextBox());
            source.Items.Add(new CheckItem { Text = "Check" });

            var copy = new ContextMenuStrip();
            copy.Items.Add("old");
            copy.ImportFrom(source.Items);

            // Three of five items arrive: the disabled item and the text box are left out and
            // "old" is gone. The copy's name gains a "1", and the source keeps its five.
            Assert.Equal(3, copy.Items.Count);
            Assert.Equal("open1", copy.Items[0].Name);
            Assert.Equal("Open", copy.Items[0].Text);
            Assert.Equal("tip", copy.Items[0].ToolTipText);
            Assert.IsType<ToolStripSeparator>(copy.Items[1]);
            Assert.Equal("Check", copy.Items[2].Text);
            Assert.Equal(5, source.Items.Count);
            copy.Items[0].PerformClick();
            Assert.Equal(1, clicks);
        }
    }
}
