/*
 * Exercises the DataGridView extensions on small grids: cell access, clipboard, fill-down and
 * count-up, adding and deleting lines and columns, search, marking, dictionary and CSV conversion,
 * a chart legend and cell event handlers. The helpers build a grid whose column tooltips are the
 * lowered header texts, select a run of cells in one column, and read a column back as strings.
 * Calls that take a typed count are wrapped in FAddLinesTests.Answer with that count.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtDataGridViewTests
    {
        /// <summary>A shown grid whose columns have these header texts and, lowered, tooltips.</summary>
        private static DataGridView Grid(params string[] headers)
        {
            var dgv = new DataGridView();
            foreach (var h in headers)
                dgv.Columns.Add(h, h);
            // Several expectations below use these lowered names, for example the dictionary keys
            // "value" and "name".
            foreach (DataGridViewColumn c in dgv.Columns)
                c.ToolTipText = c.HeaderText.ToLower();
            Ui.Host(dgv);
            return dgv;
        }

        private static void Select(DataGridView dgv, int col, int firstRow, int lastRow)
        {
            // The first cell is made current, then the loop marks the whole run, first to last row
            // inclusive, as selected.
            dgv.CurrentCell = dgv[col, firstRow];
            for (int r = firstRow; r <= lastRow; r++)
                dgv[col, r].Selected = true;
        }

        private static string[] Column(DataGridView dgv, int col)
        {
            // GetVal turns empty cells into "" and the new-row line is skipped, so two data lines
            // give two strings.
            return dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => dgv.GetVal(col, r.Index)).ToArray();
        }

        private static void Close(DataGridView dgv)
        {
            dgv.FindForm().Close();
        }

        [Fact]
        public void GetsAndSetsCellValues()
        {
            var dgv = Grid("A", "B");
            dgv.Rows.Add("x", null);
            dgv.SetVal(1, 0, "y");
            dgv.SetVal(dgv.Columns[0], 0, "z");
            Assert.Equal("z", dgv.GetVal(0, 0));
            Assert.Equal("y", dgv.GetVal(dgv.Columns[1], 0));
            Assert.Equal("y", dgv.GetVal(dgv[1, 0]));
            // Row 1 is the new-row line holding null. It, a row past the end and a negative row
            // all read as "" rather than throwing.
            Assert.Equal("", dgv.GetVal(0, 1));
            Assert.Equal("", dgv.GetVal(0, 7));
            Assert.Equal("", dgv.GetVal(0, -1));
            Close(dgv);
        }

        [Fact]
        public void CutsCopiesAndPastesThroughTheClipboard()
        {
            var dgv = Grid("Index", "A", "B");
            dgv.Rows.Add("1", "a0", "b0");
            dgv.Rows.Add("2", "a1", "b1");
            // The current cell and its neighbour copy as one tab-separated line, and the trailing
            // line end is trimmed before comparing.
            dgv.CurrentCell = dgv[1, 0];
            dgv[2, 0].Selected = true;
            dgv.Copy();
            Assert.Equal("a0\tb0", Clipboard.GetText().TrimEnd('\r', '\n'));

            dgv.CurrentCell = dgv[1, 1];
            // With one cell current, the copied run is written rightward from it.
            dgv.Paste();
            Assert.Equal(new[] { "a0", "b0" }, new[] { dgv.GetVal(1, 1), dgv.GetVal(2, 1) });

            dgv.CurrentCell = dgv[2, 0];
            // Cut empties the cell and leaves its text on the clipboard.
            dgv.Cut();
            Assert.Equal("", dgv.GetVal(2, 0));
            Assert.Equal("b0", Clipboard.GetText().TrimEnd('\r', '\n'));
            Close(dgv);
        }

        [Fact]
        public void PastePastTheLastLineAddsLinesAndRenumbers()
        {
            var dgv = Grid("Index", "A", "B", "C");
            // Column A is hidden, so the paste skips it: from B, "x" lands in B and "y" in C, and
            // "dropped" has no visible column left.
            dgv.Columns[1].Visible = false;
            dgv.Rows.Add("1", "", "", "");
            Clipboard.SetText("x\ty\tdropped\r\nz");
            dgv.CurrentCell = dgv[2, 0];
            // The second clipboard line has no row to go to, so a line is added and Index is
            // renumbered 1, 2.
            dgv.Paste();
            Assert.Equal(new[] { "1", "2" }, Column(dgv, 0));
            Assert.Equal(new[] { "", "" }, Column(dgv, 1));
            Assert.Equal(new[] { "x", "z" }, Column(dgv, 2));
            Assert.Equal(new[] { "y", "" }, Column(dgv, 3));
            Close(dgv);
        }

        [Fact]
        public void ALineEndAfterTheLastPastedLineStartsNoRow()
        {
            var dgv = Grid("Index", "A", "B");
            dgv.Rows.Add("1", "", "");
            Clipboard.SetText("S1\tS2\r\n");
            dgv.CurrentCell = dgv[1, 0];
            dgv.Paste();
            Assert.Equal(new[] { "S1" }, Column(dgv, 1));
            Assert.Equal(new[] { "S2" }, Column(dgv, 2));
            Close(dgv);
        }

        [Fact]
        public void FillsDownAndCountsUpAlsoForATypedCount()
        {
            var dgv = Grid("Index", "A");
            dgv.Rows.Add("", "v");
            dgv.Rows.Add("", "");
            Select(dgv, 1, 0, 1);
            // Both rows are selected, so the top value "v" is copied into row 1.
            dgv.AutoFill();
            Assert.Equal(new[] { "v", "v" }, Column(dgv, 1));

            // The expected values keep "A00" and count the trailing number 7, 8, 9, 10, so the
            // step past 9 gives A0010, not A010. With Answer(3), three lines are added and Index
            // runs 1 to 4.
            dgv.SetVal(1, 0, "A007");
            Select(dgv, 1, 0, 0);
            using (FAddLinesTests.Answer(3))
                dgv.AutoIncCount();
            Assert.Equal(new[] { "A007", "A008", "A009", "A0010" }, Column(dgv, 1));
            Assert.Equal(new[] { "1", "2", "3", "4" }, Column(dgv, 0));

            dgv.SetVal(1, 0, "w");
            Select(dgv, 1, 0, 0);
            // With a count of 1, "w" is filled into one row below, and rows 2 and 3 keep their
            // values.
            using (FAddLinesTests.Answer(1))
                dgv.AutoFillCount();
            Assert.Equal(new[] { "w", "w", "A009", "A0010" }, Column(dgv, 1));
            Close(dgv);
        }

        [Fact]
        public void CountsUpFromNumbersRowIndexesOrRepeatsText()
        {
            var dgv = Grid("A", "B", "C");
            dgv.Rows.Add("12", "", "x-y");
            dgv.Rows.Add();
            dgv.CurrentCell = dgv[0, 0];
            foreach (var c in new[] { dgv[0, 1], dgv[1, 0], dgv[1, 1], dgv[2, 0], dgv[2, 1] })
                c.Selected = true;
            // Rows 0 and 1 of each column are selected, and each column is counted on its own. 12
            // goes on to 13, the empty column gets 0 and 1, and "x-y" is repeated.
            dgv.AutoInc();
            Assert.Equal(new[] { "12", "13" }, Column(dgv, 0));
            Assert.Equal(new[] { "0", "1" }, Column(dgv, 1));
            Assert.Equal(new[] { "x-y", "x-y" }, Column(dgv, 2));
            Close(dgv);
        }

        [Fact]
        public void AddsClearsAndDeletesLinesAndColumns()
        {
            var dgv = Grid("Index", "A", "B", "C");
            dgv.Rows.Add("", "a0", "b0", "c0");
            dgv.Rows.Add("", "a1", "b1", "c1");
            // Two lines are added after the two existing ones, and Index is numbered 1 to 4.
            using (FAddLinesTests.Answer(2))
                dgv.AddLines();
            Assert.Equal(new[] { "1", "2", "3", "4" }, Column(dgv, 0));

            Select(dgv, 1, 1, 1);
            // The whole line of the selected cell is returned, Index included.
            Assert.Equal(new[] { "2", "a1", "b1", "c1" }, dgv.CopySelectedLine());
            dgv.ClearSelectedCells();
            Assert.Equal("", dgv.GetVal(1, 1));

            Select(dgv, 2, 0, 0);
            // Removing row 0 leaves three lines with b1 first, and the following UpdateIndexColumn
            // call gives 1 to 3.
            dgv.DeleteSelectedLines();
            Assert.Equal(new[] { "b1", "", "" }, Column(dgv, 2));
            dgv.UpdateIndexColumn();
            Assert.Equal(new[] { "1", "2", "3" }, Column(dgv, 0));

            dgv.CurrentCell = dgv[3, 0];
            dgv[1, 1].Selected = true;
            // Columns 3 and 1 each hold a selected cell, so C and A are both deleted, leaving
            // Index and B.
            dgv.DeleteSelectedColumns();
            Assert.Equal(new[] { "Index", "B" }, dgv.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));

            // Each call adds one column with a name of its own, and the last header starts with
            // "col".
            dgv.AddColumns();
            dgv.AddColumns();
            Assert.Equal(4, dgv.Columns.Count);
            Assert.NotEqual(dgv.Columns[2].Name, dgv.Columns[3].Name);
            Assert.StartsWith("col", dgv.Columns[3].HeaderText);
            Close(dgv);
        }

        [Fact]
        public void DeleteColumnsKeepsTheListedOnes()
        {
            var dgv = Grid("A", "B", "C", "D");
            // The listed names are kept and the rest deleted. Lowercase "b" and "d" keep B and D
            // under the default flag, and with false "D" keeps only D.
            dgv.DeleteColumns(new List<string> { "b", "d" });
            Assert.Equal(new[] { "B", "D" }, dgv.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            dgv.DeleteColumns(new List<string> { "D" }, false);
            Assert.Equal("D", dgv.Columns.Cast<DataGridViewColumn>().Single().HeaderText);
            Close(dgv);
        }

        [Fact]
        public void NothingSelectedCopiesNoLine()
        {
            var dgv = Grid("A");
            dgv.ClearSelection();
            // With no cell selected the result is null, not an empty array.
            Assert.Null(dgv.CopySelectedLine());
            Close(dgv);
        }

        [Fact]
        public void KeyboardShortcuts()
        {
            var dgv = Grid("Index", "A");
            dgv.Rows.Add("", "v");
            using (FAddLinesTests.Answer(2))
                dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.E));
            Assert.Equal(new[] { "1", "2", "3" }, Column(dgv, 0));

            Select(dgv, 1, 0, 1);
            // The '/' key reports as OemQuestion. The fill covers rows 0 and 1, and row 2 stays
            // empty.
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.OemQuestion));
            Assert.Equal(new[] { "v", "v", "" }, Column(dgv, 1));

            dgv.SetVal(1, 0, "7");
            Select(dgv, 1, 0, 2);
            // The '=' key reports as Oemplus, and 7 counts up to 8 and 9.
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.Oemplus));
            Assert.Equal(new[] { "7", "8", "9" }, Column(dgv, 1));

            Select(dgv, 1, 0, 0);
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.C));
            Select(dgv, 1, 2, 2);
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.V));
            Assert.Equal("7", dgv.GetVal(1, 2));

            // Delete clears the cell, Ctrl+X cuts row 1 and Ctrl+L deletes that line, leaving "7"
            // and the cleared row.
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Delete));
            Assert.Equal("", dgv.GetVal(1, 2));
            Select(dgv, 1, 1, 1);
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.X));
            Assert.Equal("", dgv.GetVal(1, 1));
            dgv.PerformKeyEvents(new KeyEventArgs(Keys.Control | Keys.L));
            Assert.Equal(new[] { "7", "" }, Column(dgv, 1));
            Close(dgv);
        }

        [Fact]
        public void FindsColumnsRowsAndValues()
        {
            var dgv = Grid("Name", "Value", "Empty");
            dgv.Rows.Add("a", "5", null);
            dgv.Rows.Add("b", "5", "");
            dgv.Rows.Add("a", "", null);
            // Lookups give -1 on no match. A false second argument makes "VALUE" miss, while a
            // further false finds it again. StartsWith and Contains match part of the name.
            Assert.Equal(1, dgv.GetColumnIndexEquals("value"));
            Assert.Equal(1, dgv.GetColumnIndexEquals("VALUE", false, false));
            Assert.Equal(-1, dgv.GetColumnIndexEquals("VALUE", false));
            Assert.Equal(1, dgv.GetColumnIndexStartsWith("Val", false));
            Assert.Equal(2, dgv.GetColumnIndexContains("mpt"));
            Assert.Equal(-1, dgv.GetColumnIndexContains("zz"));

            Assert.Equal(1, dgv.FindFirstRowIndexInColumnByValue(0, "b"));
            Assert.Equal(-1, dgv.FindFirstRowIndexInColumnByValue(0, "c"));
            Assert.True(dgv.HasColumnThisValue(1, "5"));
            // The int 5 still counts the two "5" cells, while null counts none.
            Assert.Equal(2, dgv.CountSameValues(1, 5));
            Assert.Equal(0, dgv.CountSameValues(1, null));

            // Column Empty holds only null and "", so it is hidden while Value stays shown; false
            // shows it again.
            dgv.ShowHideEmptyColumns(true);
            Assert.False(dgv.Columns[2].Visible);
            Assert.True(dgv.Columns[1].Visible);
            dgv.ShowHideEmptyColumns(false);
            Assert.True(dgv.Columns[2].Visible);

            Assert.False(dgv[2, 0].IsComboBox());
            dgv.AddComboBoxCell(2, 0);
            Assert.True(dgv[2, 0].IsComboBox());
            // Items come in without the duplicate "x". The same call on a text cell (column 1) or
            // a missing column (9) throws nothing and leaves "5".
            dgv.AddComboBoxCellItems(new List<string> { "x", "y", "x" }, 2, 0);
            Assert.Equal(new object[] { "x", "y" }, ((DataGridViewComboBoxCell)dgv[2, 0]).Items.AsArray());
            dgv.AddComboBoxCellItems(new List<string> { "x" }, 1, 0);
            dgv.AddComboBoxCellItems(new List<string> { "x" }, 9, 0);
            Assert.Equal("5", dgv.GetVal(1, 0));
            Close(dgv);
        }

        [Fact]
        public void RowsToAndFromDictionariesAndLists()
        {
            var dgv = Grid("Index", "Name", "Value");
            dgv.RowFromList(new List<string> { "", "a", "1" });
            dgv.RowFromList(new List<string> { "", "b", "" });
            Assert.Equal(new Dictionary<string, string> { { "Index", "" }, { "Name", "a" }, { "Value", "1" } }, dgv.RowToDictionary(0, false, false));
            dgv.Columns[1].Visible = false;
            // With three true flags, the hidden Name column and the empty Index cell are left out,
            // and the key is the lowered "value".
            Assert.Equal(new Dictionary<string, string> { { "value", "1" } }, dgv.RowToDictionary(0, true, true, true));
            dgv.Columns[1].Visible = true;

            // By default empty cells are dropped too, so row 1 gives only name and b, keyed by row
            // index.
            var all = dgv.ToDictionary();
            Assert.Equal(2, all.Count);
            Assert.Equal(new Dictionary<string, string> { { "name", "b" } }, all[1]);

            // The existing lines are replaced. Keys pick columns by lowered name, and "other"
            // matches none and is ignored. The outer keys 9 and 3 are not written, as Index reads
            // 1 and 2.
            dgv.FromDictionary(new Dictionary<int, Dictionary<string, string>>
            {
                { 9, new Dictionary<string, string> { { "value", "2" }, { "other", "x" } } },
                { 3, new Dictionary<string, string> { { "name", "c" } } }
            });
            Assert.Equal(new[] { "1", "2" }, Column(dgv, 0));
            Assert.Equal(new[] { "", "c" }, Column(dgv, 1));
            Assert.Equal(new[] { "2", "" }, Column(dgv, 2));

            // A flat dictionary instead appends one line, with key "k" in the first column and
            // value "v" in the second, without renumbering Index.
            dgv.FromDictionary(new Dictionary<string, string> { { "k", "v" } });
            Assert.Equal(new[] { "1", "2", "k" }, Column(dgv, 0));
            Assert.Equal("v", dgv.GetVal(1, 2));
            Close(dgv);
        }

        [Fact]
        public void MarksSearchedBadGoodAndBoldCells()
        {
            var dgv = Grid("Name", "Value");
            dgv.Rows.Add("Alpha", "1");
            dgv.Rows.Add("beta", "2");
            // The search text is trimmed and matched without case, so " ALP " marks Alpha.
            dgv.MarkSearchedCells(" ALP ");
            Assert.Equal(ExtDataGridView.colorSelect, dgv[0, 0].Style.ForeColor);
            Assert.Equal(Color.Black, dgv[0, 1].Style.ForeColor);
            // A new search first resets earlier marks to black, and "valu" is expected to mark
            // cell [1, 1].
            dgv.MarkSearchedCells("valu");
            Assert.Equal(ExtDataGridView.colorSelect, dgv[1, 1].Style.ForeColor);
            Assert.Equal(Color.Black, dgv[0, 0].Style.ForeColor);
            dgv.UnmarkAll();
            Assert.Equal(Color.Black, dgv[1, 1].Style.ForeColor);

            dgv.MarkAsBadCell(1, 0);
            Assert.Equal(Color.Red, dgv[1, 0].Style.ForeColor);
            dgv.MarkAsGoodCell(1, 0);
            Assert.Equal(Color.Black, dgv[1, 0].Style.ForeColor);
            // After MarkBold(0, 9) the Name cell of row 1 is bold, while the Value cell has no
            // style font of its own.
            dgv.MarkBold(0, 9);
            Assert.True(dgv[0, 1].Style.Font.Bold);
            Assert.Null(dgv[1, 1].Style.Font);
            Close(dgv);
        }

        [Fact]
        public void GridToCsvTextAndFromACsvFile()
        {
            var dgv = Grid("Index", "Name", "Value", "Empty");
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "1;a;x\ty;", "2;b", "3;c;z;", "4;d;;;", "5;e;f;g;h" });
            dgv.Rows.Add("old");
            dgv.FromCSV(path);
            Assert.Equal(new[] { "1", "3", "4" }, Column(dgv, 0));
            dgv.SetVal(2, 1, "p;q");
            // A semicolon inside a cell is written as a comma, each line ends with ';' and CRLF,
            // and row 5, past the end, gives "".
            Assert.Equal("3;c;p,q;;\r\n", dgv.RowToString(1));
            Assert.Equal("", dgv.RowToString(5));
            dgv.Columns[3].Visible = false;
            // Hidden columns are left out, and false gives the header texts where the default
            // gives lowered names. The tab read from "x\ty" is gone.
            Assert.Equal("Index;Name;Value;\r\n1;a;xy;\r\n3;c;p,q;\r\n4;d;;\r\n", dgv.ToCSVString(false));
            Assert.Equal("index;name;value;\r\n", dgv.ToCSVString().Substring(0, 19));
            Assert.True(dgv.Columns[3].Visible);
            Close(dgv);
        }

        [Fact]
        public void CountsColumnZeroToo()
        {
            var dgv = Grid("Name");
            dgv.Rows.Add("a");
            dgv.Rows.Add("a");
            // Column 0 counts like any other, finding both "a" cells.
            Assert.Equal(2, dgv.CountSameValues(0, "a"));
            Close(dgv);
        }

        /// <summary>Mono's Series.Add is not implemented, so the series go into the list behind it.</summary>
        private static Chart ChartOf(params string[] legendTexts)
        {
            var chart = new Chart();
            // Collection<T> keeps its elements in a private field named items, reached here by
            // reflection.
            var items = (IList<Series>)typeof(Collection<Series>).GetField("items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart.Series);
            foreach (var text in legendTexts)
                items.Add(new Series(text) { LegendText = text, Color = Color.Red, MarkerStyle = MarkerStyle.Diamond, IsVisibleInLegend = text != "hidden", Enabled = true });
            return chart;
        }

        [Fact]
        public void AGridAsTheLegendOfAChart()
        {
            var chart = ChartOf("a", "hidden", "b");
            var dgv = new DataGridView();
            var host = new Form { ClientSize = new Size(300, 400) };
            host.Controls.Add(dgv);
            host.Show();
            dgv.CreateLegend(chart);
            // Only legend-visible series become rows, so "hidden" is missing, and column 2 holds
            // their legend texts.
            Assert.Equal(new[] { "a", "b" }, Column(dgv, 2));
            // A click in column 1 of row 1 turns off "b", the third series, and leaves "a" on.
            dgv.E_Legend_CellContentClick(chart, new DataGridViewCellEventArgs(1, 1));
            Assert.Equal(new[] { true, false }, new[] { chart.Series[0].Enabled, chart.Series[2].Enabled });

            dgv.CreateLegend(chart, true);
            // With true the order is reversed, so "b" leads. The rows show the marker style name,
            // the series color as background and the off state in column 1.
            Assert.Equal(new[] { "b", "a" }, Column(dgv, 2));
            Assert.Equal(new[] { "Diamond", "Diamond" }, Column(dgv, 3));
            Assert.Equal(Color.Red, dgv[0, 0].Style.BackColor);
            Assert.Equal(false, dgv[1, 0].Value);
            Assert.Same(dgv[1, 0], dgv.CurrentCell);

            // Row 1 is now "a", so the same click turns it off too.
            dgv.E_Legend_CellContentClick(chart, new DataGridViewCellEventArgs(1, 1));
            Assert.Equal(new[] { false, false }, new[] { chart.Series[0].Enabled, chart.Series[2].Enabled });
            Ui.OnForm(f => f != host, f => Ui.Button(f, "OK").PerformClick());
            // A click in column 0 recolors that row's series, "b", black in chart and cell,
            // leaving "a" red.
            dgv.E_Legend_CellContentClick(chart, new DataGridViewCellEventArgs(0, 0));
            Assert.Equal(Color.Black, chart.Series[2].Color);
            Assert.Equal(Color.Black, dgv[0, 0].Style.BackColor);
            Assert.Equal(Color.Red, chart.Series[0].Color);

            host.Height = 40;
            int width = dgv.Width;
            dgv.E_Resize();
            // After the form shrinks to 40 pixels, E_Resize makes the grid 18 pixels shorter than
            // the form and 18 pixels wider than before.
            Assert.Equal(host.Height - 18, dgv.Height);
            Assert.Equal(width + 18, dgv.Width);
            host.Close();
        }

        [Fact]
        public void CellEventHelpers()
        {
            var dgv = Grid("Text", "Xml", "Choice");
            dgv.Rows.Add("t", "<?xml version=\"1.0\"?><a/>", null);
            dgv.AddComboBoxCell(2, 0);
            dgv.AddComboBoxCellItems(new List<string> { "x", "y" }, 2, 0);

            string shown = null;
            Ui.OnForm(Ui.IsMessageBox, f => { shown = f.Text; f.Close(); });
            dgv.CurrentCell = dgv[0, 0];
            dgv.E_CurrentCell_Show();
            // A form titled "Cell-Info" is expected for the current cell.
            Assert.Equal("Cell-Info", shown);

            Ui.OnForm(f => f.Text == "Text", f => { f.Controls[0].Text = "edited"; f.Close(); });
            dgv.E_CurrentCell_ShowContent(new DataGridViewCellEventArgs(0, 0), true);
            // With true, the text opens in a form titled by the column header, and text changed
            // there is written back to the cell.
            Assert.Equal("edited", dgv.GetVal(0, 0));
            WebBrowser browser = null;
            Ui.OnForm(f => f.Text == "Xml", f => { browser = Ui.Child<WebBrowser>(f); f.Close(); });
            dgv.E_CurrentCell_ShowContent(new DataGridViewCellEventArgs(1, 0));
            // The XML cell is expected in a form titled Xml that holds a WebBrowser.
            Assert.NotNull(browser);

            dgv.CurrentCell = dgv[2, 0];
            dgv.E_CurrentCell_OneClickEdit();
            // One-click edit opens the combo box cell for editing. Confirming after picking index
            // 1 commits "y" and leaves edit mode.
            Assert.True(dgv.IsCurrentCellInEditMode);
            ((ComboBox)dgv.EditingControl).SelectedIndex = 1;
            dgv.E_CurrentCell_ConfirmDirtyState_ComboBox();
            Assert.Equal("y", dgv.GetVal(2, 0));
            Assert.False(dgv.IsCurrentCellInEditMode);

            dgv.Dock = DockStyle.None;
            dgv.RefreshScroll();
            // RefreshScroll is expected to dock the grid to fill again and keep it visible.
            Assert.Equal(DockStyle.Fill, dgv.Dock);
            Assert.True(dgv.Visible);
            Close(dgv);
        }

        [Fact]
        public void SavesTheCurrentLineAsAnXmlFile()
        {
            var dgv = Grid("Index", "Name", "Hidden");
            dgv.Rows.Add("1", "a", "h");
            dgv.Rows.Add("2", "b", "h");
            dgv.Columns[2].Visible = false;
            dgv.CurrentCell = dgv[1, 1];
            // A fresh file name in the temp folder, so the File.Exists check sees only this save.
            string path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".xml");
            Ui.OnForm(f => f.Text == "Preview", f => Ui.Child<Button>(f).PerformClick());
            Ui.OnForm(f => f.Text == "Save File", f =>
            {
                Ui.All(f).Last(c => c.GetType() == typeof(ComboBox)).Text = path;
                Ui.Button(f, "Save").PerformClick();
            });
            // The current line, row 1, is saved under root "row" with no namespace, and the hidden
            // column is left out.
            dgv.LineToXML("row", "Preview", true);
            Assert.True(File.Exists(path));
            var xml = XmlIO.GetXmlDocument(path, out bool xsdAllowed);
            Assert.Equal("row", xml.DocumentElement.Name);
            Assert.Equal("", xml.DocumentElement.NamespaceURI);
            Assert.Equal("<Index>2</Index><Name>b</Name>", xml.DocumentElement.InnerXml);
            Close(dgv);
        }
    }
}
