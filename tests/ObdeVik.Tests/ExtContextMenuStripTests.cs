using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtContextMenuStripTests
    {
        [Fact]
        public void CopiesAMenuWithItsClickHandlers()
        {
            var source = new ContextMenuStrip();
            int clicks = 0;
            var open = new ToolStripMenuItem("Open", null, (s, e) => clicks++) { Name = "open", ToolTipText = "tip" };
            source.Items.Add(open);
            source.Items.Add(new ToolStripSeparator());
            source.Items.Add(new ToolStripMenuItem("Off") { Enabled = false });

            var copy = new ContextMenuStrip();
            copy.Items.Add("old");
            copy.ImportFrom(source.Items);

            Assert.Equal(2, copy.Items.Count);
            Assert.Equal("open1", copy.Items[0].Name);
            Assert.Equal("Open", copy.Items[0].Text);
            Assert.Equal("tip", copy.Items[0].ToolTipText);
            Assert.IsType<ToolStripSeparator>(copy.Items[1]);
            Assert.Equal(3, source.Items.Count);
            copy.Items[0].PerformClick();
            Assert.Equal(1, clicks);
        }
    }
}
