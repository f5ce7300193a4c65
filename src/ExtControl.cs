/*
 * Extension helpers that walk a control tree: they turn on double buffering, apply one font
 * throughout, find controls by tag or focus, and export tagged values as semicolon-separated text.
 * Most helpers recurse through Controls depth-first, while GetControlByTag and ClearChildControls
 * look only at direct children. Type checks compare the runtime type's full name as a string, so
 * subclasses of DataGridView, WebBrowser or CheckBox do not match them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace ObdeVik
{
    public static class ExtControl
    {
        //DOUBLE BUFFER STUFF
        public static void DoubleBufferedControl(this Control con, bool setting)
        {
            Type conType = con.GetType();
            // DoubleBuffered is a protected property, so it is reached through non-public
            // reflection on the control's runtime type.
            PropertyInfo pi = conType.GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            pi.SetValue(con, setting, null);
        }

        public static void DoubleBufferRecursive(this Control con, bool setting)
        {
            con.DoubleBufferedControl(setting);
            foreach (Control childCon in con.Controls)
            {
                childCon.DoubleBufferRecursive(setting);
            }
        }

        //FONT SETTER STUFF
        public static void SetFontControl(this Control con, Font f)
        {
            // The control is hidden and pending messages are processed before the recursive
            // change, so the whole subtree is updated while not shown and appears again only once,
            // at the end.
            con.Visible = false;
            Application.DoEvents();
            SetFontInControl(con, f);
            con.Visible = true;
        }

        private static void SetFontInControl(this Control con, Font f)
        { 
            con.Font = f;
            foreach (Control childCon in con.Controls)
            {
                SetFontInControl(childCon, f);
            }

            if (con.GetType().ToString() == "System.Windows.Forms.DataGridView")
            {
                DataGridView dgv = (DataGridView)con;
                dgv.DefaultCellStyle.Font = f;
                dgv.RowsDefaultCellStyle.Font = f;
                // Row height scales with font size and is truncated: a font of size 10 gives rows
                // 24 high.
                dgv.RowTemplate.Height = (int)(f.Size * 2.4);
                dgv.RowTemplate.MinimumHeight = (int)(f.Size * 2.4);
                dgv.Update();
                Application.DoEvents();
            }
        }

        //STRING STUFF
        public static Control GetControlByTag(this Control con, string tag)
        {
            Control result = null;
            foreach(Control c in con.Controls)
            {
                // Returns the first direct child whose Tag text equals tag, or null if none
                // matches.
                if(c.Tag != null && c.Tag.ToString() == tag)
                {
                    result = c;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Control con -> Object from wich will be created a CSV string
        /// </summary>
        public static string ToStringCSV(this Control con)
        {
            // Each tagged control adds a "tag;value;" line: a CheckBox gives "true" or "false" and
            // other controls give their Text, so Tag "Name" with Text "Bob" gives "Name;Bob;\r\n".
            // Children follow their parent recursively, even under a grid or browser.
            StringBuilder output = new StringBuilder();
            if(con.GetType().ToString() == "System.Windows.Forms.DataGridView")
            {
                output.Append(((DataGridView)con).ToCSVString(false));
            }
            else if (con.GetType().ToString() == "System.Windows.Forms.WebBrowser")
            {
                output.Append(";\r\n");
                output.Append(((WebBrowser)con).ToCSVString());
            }
            else if (con.Tag != null)
            {
                output.Append(con.Tag.ToString());
                output.Append(";");
                if (con.GetType().ToString() == "System.Windows.Forms.CheckBox")
                    output.Append(((CheckBox)con).Checked.ToString().ToLower());
                else 
                    output.Append(con.Text);
                output.Append(";\r\n");
            }

            foreach (Control c in con.Controls)
            {
                output.Append(ToStringCSV(c));
            }
            return output.ToString();
        }

        public static void ClearChildControls(this Control con)
        {
            foreach (Control childCon in con.Controls)
            {
                childCon.Text = "";
            }
        }

        public static void ToggleVisibility(this Control con)
        {
            con.Visible = !con.Visible;
        }

        public static void AddFillControl(this Control con, Control toadd)
        {
            // The added control fills its parent.
            toadd.Dock = DockStyle.Fill;
            con.Controls.Add(toadd);
        }

        public static Control GetFocused(this Control con)
        {
            // Searches in pre-order and returns the first focused control found, or null when
            // nothing in the subtree has focus.
            if (con.Focused) return con;
            foreach (Control childCon in con.Controls)
            {
                Control child = GetFocused(childCon);
                if (child != null) return child;
            }
            return null;
        }
    }
}
