using System;
using System.Collections.Generic;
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

        /// <summary>Every control below con, depth first.</summary>
        public static IEnumerable<Control> All(Control con)
        {
            foreach (Control c in con.Controls)
            {
                yield return c;
                foreach (var inner in All(c))
                    yield return inner;
            }
        }

        public static T Child<T>(Control con) where T : Control
        {
            return All(con).OfType<T>().FirstOrDefault();
        }

        /// <summary>The button whose text, without its '&amp;', starts with text.</summary>
        public static Button Button(Control con, string text)
        {
            return All(con).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "").StartsWith(text));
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
