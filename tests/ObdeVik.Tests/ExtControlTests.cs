/*
 * Tests the Control extensions on small control trees: double buffering and fonts that reach
 * nested children, lookup and clearing of direct children, visibility, fill docking and focus. It
 * also turns tagged controls and grids into semicolon-separated lines.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtControlTests
    {
        /// <summary>
        /// DoubleBuffered is protected on Control, so it is read by reflection.
        /// </summary>
        private static bool IsDoubleBuffered(Control c)
        {
            return (bool)typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c, null);
        }

        [Fact]
        public void DoubleBuffersAndSetsFontsOfAControlTree()
        {
            var panel = new Panel();
            var grid = new DataGridView();
            var inner = new Panel();
            var label = new Label();
            panel.Controls.Add(grid);
            panel.Controls.Add(inner);
            inner.Controls.Add(label);
            var host = Ui.Host(panel);

            grid.DoubleBufferedControl(true);
            Assert.True(IsDoubleBuffered(grid));
            // The flag reaches the label two levels below the panel.
            panel.DoubleBufferRecursive(true);
            Assert.True(IsDoubleBuffered(panel) && IsDoubleBuffered(inner) && IsDoubleBuffered(label));

            var font = new Font(FontFamily.GenericSansSerif, 10);
            panel.SetFontControl(font);
            Assert.Same(font, label.Font);
            // The grid also takes the font as its default cell style, and its row template height
            // is expected to be 24.
            Assert.Same(font, grid.DefaultCellStyle.Font);
            Assert.Equal(24, grid.RowTemplate.Height);
            Assert.True(panel.Visible);
            host.Close();
        }

        [Fact]
        public void FindsClearsTogglesFillsAndFocusesControls()
        {
            var panel = new Panel();
            var name = new TextBox { Tag = "name", Text = "n" };
            var inner = new Panel { Tag = "inner" };
            var deep = new TextBox { Tag = "deep", Text = "d" };
            panel.Controls.Add(name);
            panel.Controls.Add(inner);
            inner.Controls.Add(deep);
            var host = Ui.Host(panel);

            Assert.Same(inner, panel.GetControlByTag("inner"));
            // Only direct children are searched, so the nested text box is not found.
            Assert.Null(panel.GetControlByTag("deep"));

            // Clearing likewise reaches only direct children, so the nested box keeps "d".
            panel.ClearChildControls();
            Assert.Equal("", name.Text);
            Assert.Equal("d", deep.Text);

            name.ToggleVisibility();
            Assert.False(name.Visible);
            name.ToggleVisibility();
            Assert.True(name.Visible);

            var added = new Label();
            // The new control is parented to inner and docked to fill it, while inner keeps its
            // own Dock.
            inner.AddFillControl(added);
            Assert.Same(inner, added.Parent);
            Assert.Equal(DockStyle.Fill, added.Dock);
            Assert.Equal(DockStyle.None, inner.Dock);

            // The form is activated first, since a control on an inactive form may not take focus.
            host.Activate();
            deep.Focus();
            Assert.Same(deep, host.GetFocused());
            host.Close();
        }

        [Fact]
        public void TaggedControlsAndGridsAsCsv()
        {
            var form = new Form();
            form.Controls.Add(new TextBox { Tag = "name", Text = "Meter" });
            form.Controls.Add(new CheckBox { Tag = "active", Checked = true, Text = "label" });
            form.Controls.Add(new Label { Text = "no tag" });
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("a", "A");
            grid.Rows.Add("x;y");
            form.Controls.Add(grid);
            form.Show();
            // A check box gives true, not its label, and the untagged label is skipped. The grid
            // gives its header and then its rows, with the semicolon in "x;y" written as a comma.
            Assert.Equal("name;Meter;\r\nactive;true;\r\nA;\r\nx,y;\r\n", form.ToStringCSV());
            form.Close();
        }
    }
}
