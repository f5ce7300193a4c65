/*
 * Dialog asking for a count from 0 to 1000, defaulting to 1; OK or Enter stores it in numLines and
 * closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ObdeVik
{
    public partial class FAddLines : Form
    {
        /// <summary>
        /// Stays 0 when the dialog is closed without OK.
        /// </summary>
        public int numLines;

        public FAddLines(bool nodes=false)
        {
            InitializeComponent();
            // Selects the first character so typing replaces the default 1.
            NUD_Count.Select(0, 1);
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            numLines = (int)NUD_Count.Value;
            this.Close();
        }

        private void NUD_Count_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the OK handler, which ignores its arguments, so passing null is enough.
            if (e.KeyCode == Keys.Return)
                B_OK_Click(null, null);
        }
    }
}
