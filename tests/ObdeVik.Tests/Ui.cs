using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Mono's Windows Forms is not made for several threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObdeVik.Tests
{
    /// <summary>
    /// Answers the modal windows that the library opens: a Timer started before the window opens
    /// ticks inside its modal loop.
    /// </summary>
    internal static class Ui
    {
        /// <summary>Acts on the first shown form that match accepts; with keep, on every one.</summary>
        public static Timer OnForm(Func<Form, bool> match, Action<Form> act, bool keep = false)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                if (!keep) timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }

        public static bool IsMessageBox(Form f)
        {
            return f.GetType().Name == "MessageBoxForm";
        }

        public static T Child<T>(Control con) where T : Control
        {
            foreach (Control c in con.Controls)
            {
                if (c is T) return (T)c;
                var found = Child<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The button whose text, without its '&amp;', starts with text.</summary>
        public static Button Button(Control con, string text)
        {
            foreach (Control c in con.Controls)
            {
                if (c is Button && c.Text.Replace("&", "").StartsWith(text)) return (Button)c;
                var found = Button(c, text);
                if (found != null) return found;
            }
            return null;
        }

        public static object[] AsArray(this System.Collections.IList items)
        {
            var a = new object[items.Count];
            items.CopyTo(a, 0);
            return a;
        }

        /// <summary>A shown form holding the control, as a caller's window would.</summary>
        public static Form Host(Control con)
        {
            var form = new Form();
            con.Dock = DockStyle.Fill;
            form.Controls.Add(con);
            form.Show();
            return form;
        }
    }
}
