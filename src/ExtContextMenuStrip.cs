/*
 * Rebuilds a ContextMenuStrip as a copy of another item collection, replacing its current items.
 * Enabled menu items and all separators are recreated with "1" added to their names, and disabled
 * menu items are skipped.
 */
using System.Windows.Forms;


namespace ObdeVik
{
    public static class ExtContextMenuStrip
    {
        public static void ImportFrom(this ContextMenuStrip cms, ToolStripItemCollection import)
        {
            cms.Items.Clear();
            int lenght = import.Count;

            for (int i = 0; i < lenght; i++)
            {
                // Subclasses of ToolStripMenuItem are copied as plain menu items.
                if (import[i] is ToolStripMenuItem)
                {
                    ToolStripMenuItem item = (ToolStripMenuItem)import[i];

                    if (item.Enabled)
                    { 
                        ToolStripMenuItem tsi = new ToolStripMenuItem();
                        tsi.Name = item.Name + "1";
                        tsi.Size = item.Size;
                        tsi.Text = item.Text;
                        tsi.Enabled = item.Enabled;
                        tsi.ToolTipText = item.ToolTipText;

                        // Reflection reads the private events field in which Component stores
                        // handlers. Assigning it to the copy makes both items share one handler
                        // list, so the copy raises the same handlers, such as Click, as the
                        // source, and handlers added later to either item apply to both.
                        var prop = typeof(System.ComponentModel.Component).GetField("events",
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.Instance);

                        object value = prop.GetValue(item);
                        prop.SetValue(tsi, value);

                        cms.Items.Add(tsi);
                    }
                }
                else if (import[i] is ToolStripSeparator)
                {
                    // Other items, such as text and combo boxes, are left out of the copy.
                    ToolStripSeparator item = (ToolStripSeparator)import[i];
                    ToolStripSeparator tss = new ToolStripSeparator();
                    tss.Name = item.Name + "1";
                    tss.Size = item.Size;
                    cms.Items.Add(tss);
                }
            }
        }
    }
}
