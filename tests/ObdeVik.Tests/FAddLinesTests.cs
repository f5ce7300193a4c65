/*
 * Checks the FAddLines dialog, answering its modal loop through Ui timers. The count typed into
 * its number box ends up in numLines when confirmed with the button or with Enter. When the window
 * is closed any other way, numLines stays 0.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class FAddLinesTests
    {
        /// <summary>Types the count into the dialog and confirms it with the OK button or Enter.</summary>
        public static Timer Answer(int count, bool enter = false)
        {
            return Ui.OnForm(f => f is FAddLines, f =>
            {
                var nud = Ui.Child<NumericUpDown>(f);
                nud.Value = count;
                // Enter is sent by invoking the protected OnKeyDown through reflection, as a real
                // key press would reach the number box.
                if (enter)
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(nud, new object[] { new KeyEventArgs(Keys.Return) });
                else
                    Ui.Child<Button>(f).PerformClick();
            });
        }

        [Fact]
        public void OkOrEnterGivesTheTypedCount()
        {
            var dlg = new FAddLines();
            Assert.NotNull(dlg.Icon);
            Answer(7);
            dlg.ShowDialog();
            Assert.Equal(7, dlg.numLines);

            dlg = new FAddLines();
            Answer(12, true);
            dlg.ShowDialog();
            Assert.Equal(12, dlg.numLines);
        }

        [Fact]
        public void ClosingWithoutOkGivesZero()
        {
            var dlg = new FAddLines();
            Ui.OnForm(f => f is FAddLines, f => f.Close());
            dlg.ShowDialog();
            Assert.Equal(0, dlg.numLines);
        }
    }
}
