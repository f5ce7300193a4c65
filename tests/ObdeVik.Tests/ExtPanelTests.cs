/*
 * Toggles a panel between a collapsed height docked to the top and its earlier height filling the
 * parent, and flips the button text between "0" and "1" on each call.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtPanelTests
    {
        [Fact]
        public void CollapsesAndExpandsAPanelWithItsButton()
        {
            var p = new Panel { Size = new Size(50, 100) };
            var b = new Button { Text = "0" };
            p.ResizeClapPanel(b, true, 30);
            Assert.Equal(30, p.Height);
            Assert.Equal(DockStyle.Top, p.Dock);
            Assert.Equal("1", b.Text);
            p.ResizeClapPanel(b, true);
            Assert.Equal(100, p.Height);
            Assert.Equal(DockStyle.Fill, p.Dock);
            Assert.Equal("0", b.Text);
        }
    }
}
