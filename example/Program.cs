using System;
using System.Windows.Forms;

namespace ObdeVik
{
    /// <summary>
    /// A grid filled from the CSV file named on the command line. Ctrl+E adds lines, Ctrl+/ fills
    /// down, Ctrl+= counts up, Ctrl+C and Ctrl+V copy and paste. On closing, the grid is written
    /// to standard output as CSV.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form();
            DataGridView dgv = new DataGridView();
            dgv.Dock = DockStyle.Fill;
            dgv.Columns.Add("Index", "Index");
            dgv.Columns.Add("Name", "Name");
            dgv.Columns.Add("Value", "Value");
            form.Controls.Add(dgv);
            if (args.Length > 0)
                dgv.FromCSV(args[0]);
            dgv.KeyDown += (s, e) => dgv.PerformKeyEvents(e);
            form.FormClosing += (s, e) => Console.Write(dgv.ToCSVString(false));
            Application.Run(form);
        }
    }
}
