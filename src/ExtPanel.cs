/*
 * Collapses or expands a panel's height. The button text "0" or "1" holds the state, and the
 * panel's Tag keeps the expanded height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObdeVik
{
    public static class ExtPanel
    {
        public static void ResizeClapPanel(this Panel p, Button b, bool changeDock = false, int customSize = 20)
        {
            if (b.Text == "1")
            {
                // Tag must hold the height saved by an earlier collapse, or the unboxing cast
                // throws.
                p.Size = new Size(p.Size.Width, (int)p.Tag);
                p.Dock = changeDock ? DockStyle.Fill : p.Dock;
                b.Text = "0";
            }
            else
            {
                p.Tag = p.Size.Height;
                p.Size = new Size(p.Size.Width, customSize);
                p.Dock = changeDock ? DockStyle.Top : p.Dock;
                b.Text = "1";
            }

        }
    }
}
