/*
 * Extension methods that make a WinForms DataGridView act like a small spreadsheet: reading and
 * writing cell text, cut, copy and paste of tab-separated clipboard text, filling or counting up
 * down a selected range, deleting rows and columns, finding columns by tooltip or header text,
 * moving rows to and from dictionaries and semicolon-separated text, and coloring cells that match
 * a search. The row-adding paths (Paste, AutoFill, AutoInc, AddLines, FromDictionary) call
 * UpdateIndexColumn afterwards, which renumbers a column headed "Index" if one exists. Several
 * methods leave out the last row when AllowUserToAddRows is on, so the empty new-row placeholder
 * is not treated as data. A legend part turns the grid into four fixed columns built from a
 * chart's series. E_Legend_CellContentClick depends on that column layout and finds series by
 * their LegendText. The only shared state is the static colorSelect field used to mark search
 * hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;

namespace ObdeVik {
    /// <summary>
    /// Every member is an extension method on DataGridView or DataGridViewCell, apart from
    /// colorSelect and the private dialog helper StartAddLineWindow.
    /// </summary>
    public static class ExtDataGridView {
        /// <summary>
        /// Passes the cell's column and row to the index overload, so its range and null rules
        /// apply here too.
        /// </summary>
        public static String GetVal(this DataGridView dgv, DataGridViewCell cell) {
            return GetVal(dgv, cell.ColumnIndex, cell.RowIndex);
        }
        /// <summary>
        /// Returns "" when the row index is negative or past the last row, and also when the value
        /// is null. The column index is not checked here. Any other value is turned into text with
        /// ToString.
        /// </summary>
        public static String GetVal(this DataGridView dgv, int colIdx, int rowIdx) {
            if (rowIdx < 0 || dgv.Rows.Count <= rowIdx) return "";
            var val = dgv[colIdx, rowIdx].Value;
            return val == null ? "" : val.ToString();
        }
        public static String GetVal(this DataGridView dgv, DataGridViewColumn col, int rowIdx) {
            return GetVal(dgv, col.Index, rowIdx);
        }
        /// <summary>
        /// Neither SetVal overload checks bounds. The value is stored as a string, whatever type
        /// the column holds.
        /// </summary>
        public static void SetVal(this DataGridView dgv, int colIdx, int rowIdx, string val) {
            dgv[colIdx, rowIdx].Value = val;
        }
        public static void SetVal(this DataGridView dgv, DataGridViewColumn col, int rowIdx, string val) {
            dgv[col.Index, rowIdx].Value = val;
        }

        #region Cut Copy Paste
        /// <summary>
        /// Copies the selection to the clipboard first and then sets each selected cell to "". Rows
        /// and columns are kept, only the cells are emptied.
        /// </summary>
        public static void Cut(this DataGridView dgv) {
            Clipboard.SetDataObject(dgv.GetClipboardContent(), true);
            ClearSelectedCells(dgv);
        }
        public static void Copy(this DataGridView dgv) {
            // The true argument to SetDataObject keeps the copied data on the clipboard after the
            // application exits.
            Clipboard.SetDataObject(dgv.GetClipboardContent(), true);
        }
        public static void Paste(this DataGridView dgv) {
            IDataObject o = Clipboard.GetDataObject();
            string rawdata = (string)o.GetData(DataFormats.Text);
            // Returns quietly when the clipboard has no text format.
            if (rawdata == null) return;
            // Line feeds are dropped and rows are split on carriage returns, so both CRLF and bare
            // CR line ends give one row per line; a line end after the last line starts no further
            // row.
            rawdata = rawdata.Replace("\n", "");
            if (rawdata.EndsWith("\r")) rawdata = rawdata.Remove(rawdata.Length - 1);

            string[] lines = rawdata.Split('\r');
            // The current cell is the top-left anchor of the paste, so nothing is pasted without
            // one.
            if (dgv.CurrentCell == null) return;

            int rowIndex = dgv.CurrentCell.RowIndex;
            int rowCount = lines.Count();
            // Adds rows until the grid extends one row past the last pasted row. Example: current
            // row 3, two lines, 5 rows: 5 <= 5, so toadd = 3+2-5+1 = 1 and the grid grows to 6
            // rows. Rows 3 and 4 are pasted and row 5 is spare. The index column is renumbered
            // after each added row.
            if (dgv.Rows.Count <= (rowIndex + rowCount)) {
                int toadd = (rowIndex + rowCount) - dgv.Rows.Count + 1;
                for (int i = 0; i < toadd; i++) {
                    dgv.Rows.Add();
                    UpdateIndexColumn(dgv);
                }
            }
            int columnIndex = dgv.CurrentCell.ColumnIndex;
            for (int i = 0; i < rowCount; i++) {
                // Each line starts again at the anchor column, so pasted lines stay aligned under
                // one another.
                columnIndex = dgv.CurrentCell.ColumnIndex;
                string[] cells = lines[i].Split('\t');
                int cellCount = cells.Count();
                int cIndex = 0;
                bool add = false;
                // Columns are visited in index order. From the anchor column on, each visible
                // column takes the next field, and hidden columns take none. Example: anchor
                // column 1, column 2 hidden, line "a\tb" gives column 1 = "a" and column 3 = "b".
                // Fields beyond the last visible column are dropped. An empty line still writes ""
                // into the anchor column, because splitting it yields one empty field.
                foreach (DataGridViewColumn column in dgv.Columns) {
                    if (column.Visible && (column.Index == columnIndex || add)) {
                        add = true;
                        dgv[column.Index, rowIndex].Value = cells[cIndex];
                        cIndex++;
                        if (cIndex == cellCount) break;
                    }
                }
                rowIndex++;
            }
        }
        #endregion

        #region Auto fill and increment cells

        /// <summary>
        /// Works on the bounding rectangle of the selected cells, which includes unselected cells
        /// inside it. The top cell's text in each column is copied to every row of the rectangle.
        /// </summary>
        public static void AutoFill(this DataGridView dgv, int manualNumCells = 0) {
            if (dgv.SelectedCells.Count > 0) {
                int minX = int.MaxValue, maxX = 0,
                    minY = int.MaxValue, maxY = 0;
                foreach (DataGridViewCell cell in dgv.SelectedCells) {
                    if (cell.ColumnIndex < minX) minX = cell.ColumnIndex;
                    if (cell.ColumnIndex > maxX) maxX = cell.ColumnIndex;

                    if (cell.RowIndex < minY) minY = cell.RowIndex;
                    if (cell.RowIndex > maxY) maxY = cell.RowIndex;
                }
                // A positive manualNumCells replaces the bottom row with minY + manualNumCells, so
                // n rows below the top row are filled, n+1 rows in all. The selection's own bottom
                // row is ignored in that case.
                if (manualNumCells > 0) {
                    maxY = minY + manualNumCells;

                }
                // Adds rows until at least one row lies below maxY. Example: maxY 7 and 5 rows
                // adds four rows, giving 9 rows with row 8 spare.
                while (dgv.Rows.Count - 1 <= maxY) {
                    dgv.Rows.Add();
                    UpdateIndexColumn(dgv);
                }
                for (int x = minX; x <= maxX; x++) {
                    // A null top cell counts as "", so the whole column range is emptied.
                    string val = dgv[x, minY].Value != null ? dgv[x, minY].Value.ToString() : "";
                    for (int y = minY; y <= maxY; y++) {
                        dgv[x, y].Value = val;
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a row count in the FAddLines dialog. A count of zero or less does nothing.
        /// </summary>
        public static void AutoFillCount(this DataGridView dgv) {
            int count = StartAddLineWindow();
            if (count > 0) {
                AutoFill(dgv, count);
            }
        }

        /// <summary>
        /// Uses the same rectangle and row-extension rules as AutoFill, but writes a rising
        /// sequence into each column, starting from that column's top cell.
        /// </summary>
        public static void AutoInc(this DataGridView dgv, int manualNumCells = 0) {
            if (dgv.SelectedCells.Count > 0) {
                int minX = int.MaxValue, maxX = 0,
                    minY = int.MaxValue, maxY = 0;
                foreach (DataGridViewCell cell in dgv.SelectedCells) {
                    if (cell.ColumnIndex < minX) minX = cell.ColumnIndex;
                    if (cell.ColumnIndex > maxX) maxX = cell.ColumnIndex;

                    if (cell.RowIndex < minY) minY = cell.RowIndex;
                    if (cell.RowIndex > maxY) maxY = cell.RowIndex;
                }
                if (manualNumCells > 0) {
                    maxY = minY + manualNumCells;
                }
                while (dgv.Rows.Count - 1 <= maxY) {
                    dgv.Rows.Add();
                    UpdateIndexColumn(dgv);
                }
                for (int x = minX; x <= maxX; x++) {
                    string val = dgv[x, minY].Value != null ? dgv[x, minY].Value.ToString() : "";

                    // When the top cell is empty, each row gets its own row index as a number, not
                    // as text. Example: rows 2 to 4 become 2, 3 and 4.
                    if (val == "") {
                        for (int y = minY; y <= maxY; y++) {
                            dgv[x, y].Value = y;
                        }
                    } else {
                        string numStr = "";
                        int lastCharPos = val.Length - 1;
                        int firstNumPos = -1;
                        // Collects the run of trailing digits, scanning from the end. firstNumPos
                        // ends at the last non-digit character, or stays -1 when the whole value
                        // is digits.
                        for (int i = lastCharPos; i >= 0; i--) {
                            char c = val[i];
                            if (c >= '0' && c <= '9') {
                                numStr = c + numStr;
                            } else {
                                firstNumPos = i;
                                break;
                            }
                        }
                        // Leading zeros of the digit run are counted so they can stay in the fixed
                        // text prefix.
                        int numInc = 0;
                        for (int i = 0; i < numStr.Length; i++) {
                            if (numStr[i] == '0') {
                                numInc++;
                            } else break;
                        }
                        int incValue = 0;
                        long numVal;
                        if (long.TryParse(numStr, out numVal)) {
                            // The prefix runs up to and including the leading zeros, and the
                            // parsed number is added to it. Example: "A007" gives numStr "007",
                            // firstNumPos 0 and numInc 2, so the prefix is "A00" and the cells
                            // read A007, A008, A009, A0010. The digit width is not kept.
                            string textPart = val.Substring(0, firstNumPos + 1 + numInc);
                            for (int y = minY; y <= maxY; y++) {
                                dgv[x, y].Value = textPart + (numVal + incValue);
                                incValue++;
                            }
                        } else {
                            for (int y = minY; y <= maxY; y++) {
                                dgv[x, y].Value = val;
                                incValue++;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as AutoFillCount, but counts up instead of copying.
        /// </summary>
        public static void AutoIncCount(this DataGridView dgv) {
            int count = StartAddLineWindow();
            if (count > 0) {
                AutoInc(dgv, count);
            }
        }
        #endregion

        #region Cells and Lines and Columns
        /// <summary>
        /// Selected cells are set to "", not null. GetVal reads both as "".
        /// </summary>
        public static void ClearSelectedCells(this DataGridView dgv) {
            foreach (DataGridViewCell cell in dgv.SelectedCells) {
                cell.Value = "";
            }
        }
        /// <summary>
        /// Removes the row of each selected cell. Negative row indexes and the new-row placeholder
        /// are left alone; the placeholder check uses the row count at the moment of each removal.
        /// </summary>
        public static void DeleteSelectedLines(this DataGridView dgv) {
            int add = dgv.AllowUserToAddRows ? 1 : 0;
            foreach (DataGridViewCell cell in dgv.SelectedCells) {
                if (cell.RowIndex != (dgv.Rows.Count - add) && cell.RowIndex >= 0)
                    dgv.Rows.Remove(dgv.Rows[cell.RowIndex]);
            }
        }
        /// <summary>
        /// Collects distinct column indexes and removes them from highest to lowest. Removing a low
        /// index first would shift the higher columns still waiting to be removed.
        /// </summary>
        public static void DeleteSelectedColumns(this DataGridView dgv) {
            List<int> DeletedIndex = new List<int>();
            foreach (DataGridViewCell cell in dgv.SelectedCells) {
                if (!DeletedIndex.Contains(cell.ColumnIndex)) DeletedIndex.Add(cell.ColumnIndex);
            }
            DeletedIndex.Sort();
            DeletedIndex.Reverse();
            foreach (int num in DeletedIndex) {
                dgv.Columns.RemoveAt(num);
            }
        }

        /// <summary>
        /// Removes every column whose tooltip, or header when keyIsToolTip is false, is not listed
        /// in notDelete. After a removal, i is stepped back because the next column has moved into
        /// position i.
        /// </summary>
        public static void DeleteColumns(this DataGridView dgv, List<String> notDelete, bool keyIsToolTip = true) {
            for (int i = 0; i < dgv.Columns.Count; i++) {
                bool del = keyIsToolTip ? !notDelete.Contains(dgv.Columns[i].ToolTipText) : !notDelete.Contains(dgv.Columns[i].HeaderText);
                if (del) {
                    dgv.Columns.RemoveAt(dgv.Columns[i].Index);
                    i--;
                }
            }
        }

        /// <summary>
        /// Uses one GUID-based string as both name and header, so repeated calls never clash on the
        /// column name.
        /// </summary>
        public static void AddColumns(this DataGridView dgv) {
            string cName = "col" + Guid.NewGuid();
            dgv.Columns.Add(cName, cName);
        }

        /// <summary>
        /// Shows the dialog modally and returns its numLines field after it closes. All callers act
        /// only when that value is positive.
        /// </summary>
        private static int StartAddLineWindow() {
            FAddLines frmAddLines = new FAddLines(false);
            frmAddLines.ShowDialog();
            return frmAddLines.numLines;
        }

        public static void AddLines(this DataGridView dgv) {
            int count = StartAddLineWindow();
            if (count > 0) {
                // Rows.Add(count) appends count empty rows in one call, and the index column is
                // renumbered once afterwards.
                dgv.Rows.Add(count);
                UpdateIndexColumn(dgv);
            }
        }

        /// <summary>
        /// Takes the row from the first selected row, or else from the first selected cell. Returns
        /// null when nothing is selected. The result has one string per column, hidden ones
        /// included, with "" for null values.
        /// </summary>
        public static String[] CopySelectedLine(this DataGridView dgv) {

            int rowIdx = 0;
            if (dgv.SelectedRows.Count > 0) {
                rowIdx = dgv.SelectedRows[0].Index;
            } else if (dgv.SelectedCells.Count > 0) {
                rowIdx = dgv.SelectedCells[0].RowIndex;
            } else return null;
            DataGridViewRow row = dgv.Rows[rowIdx];
            string[] res = new string[dgv.ColumnCount];
            for (int i = 0; i < dgv.ColumnCount; i++) {
                res[i] = row.Cells[i].Value == null ? "" : row.Cells[i].Value.ToString();
            }
            return res;

        }
        #endregion

        #region ShowHide Columns

        /// <summary>
        /// With hide true, each column stays visible only if at least one row has non-empty text in
        /// it. This can also show a column that was hidden for another reason but has content. With
        /// hide false, every column is shown.
        /// </summary>
        public static void ShowHideEmptyColumns(this DataGridView dgv, bool hide) {
            foreach (DataGridViewColumn col in dgv.Columns) {
                if (hide) {
                    col.Visible = false;
                    foreach (DataGridViewRow row in dgv.Rows) {
                        var val = dgv[col.Index, row.Index].Value;
                        if (val != null && val.ToString() != "") {
                            col.Visible = true;
                            break;
                        }
                    }
                } else col.Visible = true;
            }
        }

        #endregion

        #region Update and Find Columns
        /// <summary>
        /// Compares the runtime type's full name, so subclasses of DataGridViewComboBoxCell do not
        /// count.
        /// </summary>
        public static bool IsComboBox(this DataGridViewCell cell) {
            return cell.GetType().ToString() == "System.Windows.Forms.DataGridViewComboBoxCell";
        }
        /// <summary>
        /// Finds the column headed "Index" in any letter case and numbers the data rows from 1,
        /// stopping before the new-row placeholder. Example: three data rows plus the placeholder
        /// get 1, 2 and 3.
        /// </summary>
        public static void UpdateIndexColumn(this DataGridView dgv) {
            int colIdx = GetColumnIndexEquals(dgv, "Index", false, false);
            if (colIdx == -1) return;
            int i = 1;
            int rows = dgv.AllowUserToAddRows ? dgv.Rows.Count - 1 : dgv.Rows.Count;
            foreach (DataGridViewRow row in dgv.Rows) {
                if (row.Index == rows) break;
                row.Cells[colIdx].Value = i;
                i++;
            }
        }

        /// <summary>
        /// Returns the index of the first column whose tooltip (the default) or header equals text,
        /// or -1 if none does. With caseSensitive false, both sides are lowercased before
        /// comparing.
        /// </summary>
        public static int GetColumnIndexEquals(this DataGridView dgv, String text, bool isToolTip = true, bool caseSensitive = true) {
            String ft = caseSensitive ? text : text.ToLower();
            String col = "";
            foreach (DataGridViewColumn c in dgv.Columns) {
                col = isToolTip ? c.ToolTipText : c.HeaderText;
                if (!caseSensitive) col = col.ToLower();
                if (col.Equals(ft)) return c.Index;
            }
            return -1;
        }
        /// <summary>
        /// Same search but as a prefix match. An empty text matches the first column.
        /// </summary>
        public static int GetColumnIndexStartsWith(this DataGridView dgv, String text, bool isToolTip = true, bool caseSensitive = true) {
            String ft = caseSensitive ? text : text.ToLower();
            String col = "";
            foreach (DataGridViewColumn c in dgv.Columns) {
                col = isToolTip ? c.ToolTipText : c.HeaderText;
                if (!caseSensitive) col = col.ToLower();
                if (col.StartsWith(ft)) return c.Index;
            }
            return -1;
        }
        /// <summary>
        /// Same search but as a substring match. An empty text also matches the first column.
        /// </summary>
        public static int GetColumnIndexContains(this DataGridView dgv, String text, bool isToolTip = true, bool caseSensitive = true) {
            String ft = caseSensitive ? text : text.ToLower();
            String col = "";
            foreach (DataGridViewColumn c in dgv.Columns) {
                col = isToolTip ? c.ToolTipText : c.HeaderText;
                if (!caseSensitive) col = col.ToLower();
                if (col.Contains(ft)) return c.Index;
            }
            return -1;
        }

        /// <summary>
        /// Adds only the values the cell's items do not already hold. Any exception, such as the
        /// cast failing on a cell that is not a combo box, is swallowed, and items added before it
        /// stay.
        /// </summary>
        public static void AddComboBoxCellItems(this DataGridView dgv, List<string> values, int colIndex, int rowIndex) {
            try {
                DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)dgv[colIndex, rowIndex];
                foreach (string value in values) {
                    if (!comboCell.Items.Contains(value)) comboCell.Items.Add(value);
                }
            } catch { }
        }
        /// <summary>
        /// Puts a fresh, empty flat combo box cell in place of the existing cell. Items must be
        /// added afterwards, for example with AddComboBoxCellItems.
        /// </summary>
        public static void AddComboBoxCell(this DataGridView dgv, int colIndex, int rowIndex) {
            DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
            cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            cb.FlatStyle = FlatStyle.Flat;
            dgv[colIndex, rowIndex] = cb;
        }

        /// <summary>
        /// Compares the text of each value, so a stored number 5 matches "5". The placeholder row
        /// is searched as well. Returns -1 when no row matches.
        /// </summary>
        public static int FindFirstRowIndexInColumnByValue(this DataGridView dgv, int colIndex, string value) {
            foreach (DataGridViewRow r in dgv.Rows) {
                if (r.Cells[colIndex].Value != null && r.Cells[colIndex].Value.ToString() == value)
                    return r.Index;
            }
            return -1;
        }
        public static bool HasColumnThisValue(this DataGridView dgv, int colIndex, string value) {
            return dgv.FindFirstRowIndexInColumnByValue(colIndex, value) >= 0;
        }

        #endregion

        #region FROM and TO DIC

        /// <summary>
        /// Keys are tooltips or headers. Two included columns with the same key make Dictionary.Add
        /// throw. skipEmpty drops cells whose text is "", and skipNotVisible drops hidden columns.
        /// </summary>
        public static Dictionary<String, String> RowToDictionary(this DataGridView dgv, int rowIndex, bool keyIsToolTip, bool skipEmpty, bool skipNotVisible = false) {
            Dictionary<String, String> dic = new Dictionary<string, string>();
            String key, val;
            object o;
            bool add;
            foreach (DataGridViewColumn cg in dgv.Columns) {
                if (!skipNotVisible || (skipNotVisible && cg.Visible)) {
                    key = keyIsToolTip ? cg.ToolTipText : cg.HeaderText;
                    o = dgv[cg.Index, rowIndex].Value;
                    val = o != null ? o.ToString() : "";
                    add = skipEmpty ? val != "" : true;
                    if (add) dic.Add(key, val);
                }
            }
            return dic;
        }

        /// <summary>
        /// Maps each data row's index to its RowToDictionary result, with hidden columns included
        /// and the placeholder row left out.
        /// </summary>
        public static Dictionary<int, Dictionary<String, String>> ToDictionary(this DataGridView dgv, bool keyIsToolTip = true, bool skipEmpty = true) {
            Dictionary<int, Dictionary<String, String>> dic = new Dictionary<int, Dictionary<string, string>>();
            int rows = dgv.AllowUserToAddRows ? dgv.Rows.Count - 1 : dgv.Rows.Count;
            foreach (DataGridViewRow r in dgv.Rows) {
                if (r.Index == rows) break;
                Dictionary<String, String> d = RowToDictionary(dgv, r.Index, keyIsToolTip, skipEmpty);
                dic.Add(r.Index, d);
            }
            return dic;
        }

        /// <summary>
        /// Clears all rows, then appends one row per entry in the dictionary's key order. The int
        /// keys decide only that order, never the target row. Each inner key goes to the first
        /// column whose tooltip or header equals it, and keys with no match are dropped.
        /// </summary>
        public static void FromDictionary(this DataGridView dgv, Dictionary<int, Dictionary<String, String>> dic, bool keyIsToolTip = true, bool updateIndex = true) {
            dgv.Rows.Clear();
            int lineC = 0;
            int idxCol = 0;
            Dictionary<String, String> d;
            bool isKey;
            foreach (int lineNr in dic.Keys) {
                d = dic[lineNr];
                dgv.Rows.Add();
                foreach (String key in d.Keys) {
                    foreach (DataGridViewColumn cg in dgv.Columns) {
                        isKey = keyIsToolTip ? cg.ToolTipText == key : cg.HeaderText == key;
                        if (isKey) {
                            idxCol = cg.Index;
                            dgv[idxCol, lineC].Value = d[key];
                            break;
                        }
                    }
                }
                lineC++;
            }
            if (updateIndex) UpdateIndexColumn(dgv);
        }

        #endregion

        #region Mark and unmark cells

        /// <summary>
        /// Public and mutable, so a change here alters the marking color for every grid.
        /// </summary>
        public static Color colorSelect = Color.FromArgb(128, 0, 255);
        /// <summary>
        /// An empty search term turns every cell's text black.
        /// </summary>
        public static void UnmarkAll(this DataGridView dgv) {
            dgv.MarkSearchedCells("");
        }

        /// <summary>
        /// Clears the selection, then compares each cell's text case-insensitively with the trimmed
        /// term. Matches get colorSelect and all other cells get black. If a column's tooltip or
        /// header contains the term, the whole column is marked as well. Example: term "rpm" with
        /// header "Engine RPM" marks every cell in that column.
        /// </summary>
        public static void MarkSearchedCells(this DataGridView dgv, String findValue, bool isToolTip = true) {
            dgv.ClearSelection();
            object o;
            String find = findValue.ToLower();
            find = find.Trim();
            foreach (DataGridViewColumn column in dgv.Columns) {
                foreach (DataGridViewRow row in dgv.Rows) {
                    o = dgv[column.Index, row.Index].Value;
                    if (o != null && find != "") {
                        if (o.ToString().ToLower().Contains(find)) {
                            dgv[column.Index, row.Index].Style.ForeColor = colorSelect;
                        } else {
                            dgv[column.Index, row.Index].Style.ForeColor = Color.Black;
                        }
                    } else {
                        dgv[column.Index, row.Index].Style.ForeColor = Color.Black;
                    }
                }
                if (!string.IsNullOrEmpty(find)) {
                    bool containsH = isToolTip ? column.ToolTipText.ToLower().Contains(find) :
                        column.HeaderText.ToLower().Contains(find);
                    if (containsH) {
                        foreach (DataGridViewRow row in dgv.Rows) {
                            dgv[column.Index, row.Index].Style.ForeColor = colorSelect;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks one cell with red text. MarkAsGoodCell and MarkSearchedCells set it back to black.
        /// </summary>
        public static void MarkAsBadCell(this DataGridView dgv, int colIdx, int rowIdx) {
            dgv[colIdx, rowIdx].Style.ForeColor = Color.Red;
        }
        public static void MarkAsGoodCell(this DataGridView dgv, int colIdx, int rowIdx) {
            dgv[colIdx, rowIdx].Style.ForeColor = Color.Black;
        }

        /// <summary>
        /// Sets one shared bold 8-point sans-serif font on the first count rows of the column. The
        /// count is cut off at the number of rows.
        /// </summary>
        public static void MarkBold(this DataGridView dgv, int colIdx, int count) {
            Font bold = new Font(System.Drawing.FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            for (int i = 0; i < count; i++) {
                if (i < dgv.Rows.Count) {
                    dgv[colIdx, i].Style.Font = bold;
                }
            }
        }
        #endregion

        #region Copy from CSV

        /// <summary>
        /// Ctrl with C, V or Insert, X, E, Delete, L, OemQuestion or Oemplus runs copy, paste, cut,
        /// add lines, clear, delete lines, fill or increment. Delete without Ctrl also clears the
        /// selected cells. e.Handled is not set here.
        /// </summary>
        public static void PerformKeyEvents(this DataGridView dgv, KeyEventArgs e) {
            if (e.Control) {
                if (e.KeyCode == Keys.C) {
                    Copy(dgv);
                } else if (e.KeyCode == Keys.V || e.KeyCode == Keys.Insert) {
                    Paste(dgv);
                } else if (e.KeyCode == Keys.X) {
                    Cut(dgv);
                } else if (e.KeyCode == Keys.E) {
                    dgv.AddLines();
                } else if (e.KeyCode == Keys.Delete) {
                    dgv.ClearSelectedCells();
                } else if (e.KeyCode == Keys.L) {
                    dgv.DeleteSelectedLines();
                } else if (e.KeyCode == Keys.OemQuestion) {
                    dgv.AutoFill();
                } else if (e.KeyCode == Keys.Oemplus) {
                    dgv.AutoInc();
                }
            } else {
                if (e.KeyCode == Keys.Delete) {
                    dgv.ClearSelectedCells();
                }
            }
        }

        /// <summary>
        /// Writes every column, hidden ones included, as a ';'-terminated field and ends the line
        /// with CRLF. Semicolons inside values become commas so the field count stays fixed.
        /// Returns "" for a row index past the end.
        /// </summary>
        public static String RowToString(this DataGridView dgv, int rowIdx) {
            StringBuilder sb = new StringBuilder();
            if (dgv.Rows.Count > rowIdx) {
                foreach (DataGridViewColumn col in dgv.Columns) {
                    object o = dgv[col.Index, rowIdx].Value;
                    if (o != null) {
                        String val = o.ToString().RemoveCRLFTAB();
                        if (val.Contains(';')) val = val.Replace(';', ',');
                        sb.Append(val);
                    }
                    sb.Append(";");
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Replaces all rows with the file's lines. A line is used only when its field count equals
        /// the column count; one trailing ';', as RowToString writes it, ends the last field.
        /// </summary>
        public static void FromCSV(this DataGridView dgv, String filePath) {
            if (!string.IsNullOrEmpty(filePath)) {

                List<String> lines = FileIO.ReadLines(filePath);
                dgv.Rows.Clear();
                int c = dgv.Columns.Count;
                foreach (String line in lines) {
                    String[] cols = line.Split(';');
                    // Example with 3 columns: "a;b;c;" splits into four parts with the last one
                    // empty, so it is cut back to three and added. "a;b" is skipped.
                    if (cols.Length == c + 1 && cols[c] == "") Array.Resize(ref cols, c);
                    if (cols.Length == c) {
                        dgv.Rows.Add(cols);
                    }
                }
            }
        }

        /// <summary>
        /// Empty columns are hidden only while the text is built. The header line holds the visible
        /// columns' tooltips or headers, and data rows leave out the placeholder. The closing
        /// ShowHideEmptyColumns(false) leaves every column visible, including columns that were
        /// hidden before the call.
        /// </summary>
        public static String ToCSVString(this DataGridView dgv, bool keyIsToolTip = true) {
            dgv.ShowHideEmptyColumns(true);
            StringBuilder sb = new StringBuilder();
            foreach (DataGridViewColumn col in dgv.Columns) {
                if (col.Visible) {
                    if (keyIsToolTip) sb.Append(col.ToolTipText);
                    else sb.Append(col.HeaderText);
                    sb.Append(";");
                }
            }
            sb.Append("\r\n");
            int rows = dgv.AllowUserToAddRows ? dgv.Rows.Count - 1 : dgv.Rows.Count;
            foreach (DataGridViewRow row in dgv.Rows) {
                if (row.Index == rows) break;
                foreach (DataGridViewColumn col in dgv.Columns) {
                    if (col.Visible) {
                        object o = dgv[col.Index, row.Index].Value;
                        if (o != null) {
                            String val = o.ToString().RemoveCRLFTAB();
                            if (val.Contains(';')) val = val.Replace(';', ',');
                            sb.Append(val);
                        }
                        sb.Append(";");
                    }
                }
                sb.Append("\r\n");
            }
            dgv.ShowHideEmptyColumns(false);
            return sb.ToString();
        }

        public static int CountSameValues(this DataGridView dgv, int colIndex, object value) {
            int count = 0;
            // A null value always gives 0. Empty cells are never counted.
            if (colIndex >= 0 && value != null) {
                // Values are compared by their text, so the number 3 matches a cell holding "3".
                string val1 = value.ToString();
                foreach (DataGridViewRow row in dgv.Rows) {
                    object o = row.Cells[colIndex].Value;
                    if (o != null && o.ToString() != "") {
                        if (o.ToString() == val1) count++;
                    }
                }
            }
            return count;
        }
        #endregion

        #region Legend
        /// <summary>
        /// Rebuilds the grid as four columns: color button, show checkbox, read-only legend text
        /// and a marker-style combo box. E_Legend_CellContentClick reads these positions. There is
        /// one row per series shown in the legend. With reversed, each row is inserted at the top,
        /// so the rows come out in reverse series order.
        /// </summary>
        public static void CreateLegend(this DataGridView dgv, Chart chart, bool reversed = false) {
            dgv.Rows.Clear();
            dgv.Columns.Clear();

            DataGridViewButtonColumn cmColor = new DataGridViewButtonColumn();
            cmColor.Name = "Color" + Guid.NewGuid();
            cmColor.FlatStyle = FlatStyle.Flat;
            cmColor.HeaderText = "Color";
            cmColor.Width = 25;
            cmColor.Resizable = DataGridViewTriState.False;
            cmColor.SortMode = DataGridViewColumnSortMode.NotSortable;

            DataGridViewCheckBoxColumn chkShowColumn = new DataGridViewCheckBoxColumn();
            chkShowColumn.Name = "Show" + Guid.NewGuid();
            chkShowColumn.HeaderText = "Show";
            chkShowColumn.Width = 25;
            chkShowColumn.Resizable = DataGridViewTriState.False;
            chkShowColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            DataGridViewTextBoxColumn cmText = new DataGridViewTextBoxColumn();
            cmText.Name = "Text" + Guid.NewGuid();
            cmText.HeaderText = "Text";
            cmText.Width = 80;
            cmText.Resizable = DataGridViewTriState.False;
            cmText.SortMode = DataGridViewColumnSortMode.NotSortable;
            cmText.ReadOnly = true;

            DataGridViewComboBoxColumn cmForm = new DataGridViewComboBoxColumn();
            cmForm.Name = "Form" + Guid.NewGuid();
            // These items are the names of the MarkerStyle values, so the name written in each row
            // below is always one of the listed choices.
            cmForm.Items.AddRange("Circle", "Cross", "Diamond", "None", "Triangle", "Square", "Star10", "Star4", "Star5", "Star6");
            cmForm.HeaderText = "Form";
            cmForm.Width = 65;
            cmForm.Resizable = DataGridViewTriState.False;
            cmForm.SortMode = DataGridViewColumnSortMode.NotSortable;

            dgv.Columns.Add(cmColor);
            dgv.Columns.Add(chkShowColumn);
            dgv.Columns.Add(cmText);
            dgv.Columns.Add(cmForm);

            int rowIdx;
            foreach (Series dataSeries in chart.Series) {
                if (dataSeries.IsVisibleInLegend) {
                    if (reversed) {
                        // Inserts a single row at position 0, pushing the earlier rows down.
                        dgv.Rows.Insert(0, 1);
                        rowIdx = 0;
                    } else {
                        rowIdx = dgv.Rows.Add();
                    }
                    dgv[0, rowIdx].Style.BackColor = dataSeries.Color;
                    dgv[1, rowIdx].Value = dataSeries.Enabled;
                    dgv[2, rowIdx].Value = dataSeries.LegendText;
                    dgv[3, rowIdx].Value = Enum.GetName(typeof(System.Windows.Forms.DataVisualization.Charting.MarkerStyle), dataSeries.MarkerStyle);
                }
            }

            // Fits the grid to its content, and the current cell is then put on the first row's
            // Show checkbox.
            dgv.E_Resize(true);
            if (dgv.Columns.Count > 1 && chart.Series.Count > 0 && dgv.Rows.Count > 0)
                dgv.CurrentCell = dgv[1, 0];
        }

        #region Events of the form
        /// <summary>
        /// Shows the current cell's text in a message box. A null value shows nothing.
        /// </summary>
        public static void E_CurrentCell_Show(this DataGridView dgv) {
            if (dgv.CurrentCell != null && dgv.CurrentCell.Value != null) {
                System.Windows.Forms.MessageBox.Show(dgv.CurrentCell.Value.ToString(), "Cell-Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// For a combo box cell whose edited text differs from its shown text, writes the edited
        /// text as the value and ends the edit. The choice is then committed at once rather than
        /// when the cell is left.
        /// </summary>
        public static void E_CurrentCell_ConfirmDirtyState_ComboBox(this DataGridView dgv) {
            if (dgv.CurrentCell == null) return;
            if (dgv.CurrentCell.GetType().ToString() == "System.Windows.Forms.DataGridViewComboBoxCell") {
                if (dgv.CurrentCell.EditedFormattedValue.ToString() != dgv.CurrentCell.FormattedValue.ToString()) {
                    dgv.CurrentCell.Value = dgv.CurrentCell.EditedFormattedValue.ToString();
                    dgv.EndEdit();
                }
            }
        }
        /// <summary>
        /// Starts editing the current cell with its content selected, unless the cell is read-only.
        /// </summary>
        public static void E_CurrentCell_OneClickEdit(this DataGridView dgv) {
            if (dgv.CurrentCell != null && !dgv.CurrentCell.ReadOnly) dgv.BeginEdit(true);
        }

        /// <summary>
        /// Width is the summed column width plus 3 and height the summed row height plus 28. If
        /// that is taller than the parent minus 18, the height is capped there and 18 is added to
        /// the width. Example: parent 300, rows 320: 348 &gt; 282, so the height becomes 282.
        /// noSpace takes another 24 off the height. Parent must be set.
        /// </summary>
        public static void E_Resize(this DataGridView dgv, bool noSpace = false) {
            int colWidth = dgv.Columns.GetColumnsWidth(DataGridViewElementStates.None) + 3;
            int rowHeight = dgv.Rows.GetRowsHeight(DataGridViewElementStates.None) + 28;
            if (rowHeight > dgv.Parent.Height - 18) {
                rowHeight = dgv.Parent.Height - 18;
                colWidth += 18;
            }
            if (noSpace) dgv.Size = new Size(colWidth, rowHeight - 24);
            else dgv.Size = new Size(colWidth, rowHeight);
        }

        /// <summary>
        /// Header clicks, where the row is -1, are ignored. CommitEdit runs first so a clicked
        /// checkbox holds its new value. Column 0 sets a chosen color on every series whose legend
        /// text matches the row, and column 1 flips their Enabled flag.
        /// </summary>
        public static void E_Legend_CellContentClick(this DataGridView dgv, Chart chart, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0) return;
            dgv.ClearSelection();
            dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (e.ColumnIndex == 0) {
                ColorDialog colDialog = new ColorDialog();
                if (System.Windows.Forms.DialogResult.OK == colDialog.ShowDialog()) {
                    var colChoose = colDialog.Color;
                    string legendText = dgv[2, e.RowIndex].Value.ToString();
                    foreach (Series dataSeries in chart.Series) {
                        if (dataSeries.LegendText == legendText) {
                            dataSeries.Color = colChoose;
                            dgv[0, e.RowIndex].Style.BackColor = colChoose;
                        }
                    }
                }
            } else if (e.ColumnIndex == 1) {
                string legendText = dgv[2, e.RowIndex].Value.ToString();
                foreach (Series dataSeries in chart.Series) {
                    if (dataSeries.LegendText == legendText)
                        dataSeries.Enabled = !dataSeries.Enabled;
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Text starting with "&lt;?xml" is shown in a modal 640x700 browser window, which is
        /// disposed afterwards. Other text goes to ExtString.ShowDialog, and with allowSet its
        /// return value is written back into the cell. Null cells and header clicks do nothing.
        /// </summary>
        public static void E_CurrentCell_ShowContent(this DataGridView dgv, DataGridViewCellEventArgs e, bool allowSet = false) {
            if (e.RowIndex < 0) return;
            object o = dgv[e.ColumnIndex, e.RowIndex].Value;

            if (o != null) {
                if (o.ToString().StartsWith("<?xml")) {
                    Form frm = new Form();
                    frm.Text = dgv.Columns[e.ColumnIndex].HeaderText;
                    WebBrowser webBrowser = new WebBrowser();
                    webBrowser.Dock = DockStyle.Fill;
                    frm.Controls.Add(webBrowser);
                    webBrowser.DocumentText = o.ToString();
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.Size = new System.Drawing.Size(640, 700);
                    frm.ShowDialog();
                    frm.Dispose();
                } else {
                    if (allowSet)
                        dgv[e.ColumnIndex, e.RowIndex].Value = ExtString.ShowDialog(o.ToString(), dgv.Columns[e.ColumnIndex].HeaderText);
                    else ExtString.ShowDialog(o.ToString(), dgv.Columns[e.ColumnIndex].HeaderText);
                }
            }


        }
        #region XML

        /// <summary>
        /// Builds a dictionary from the current row with header texts as keys and empty values
        /// kept, turns it into XML under rootName and shows it in a browser window. The Save button
        /// closes the form with OK, and only then are the XML bytes from AsBytes1252 passed to
        /// FileIO.SaveFile. Nothing happens without a current row.
        /// </summary>
        public static void LineToXML(this DataGridView dgv, string rootName, string title, bool skipNotVisible) {
            if (dgv.CurrentRow != null) {
                int rowIdx = dgv.CurrentRow.Index;
                Dictionary<String, String> d = RowToDictionary(dgv, rowIdx, false, false, skipNotVisible);
                String xmlString = XmlIO.AsString(XmlIO.CreateXMLDocumentFromDic(d, rootName));
                Form frm = new Form();
                frm.Text = title;
                WebBrowser webBrowser = new WebBrowser();
                webBrowser.Dock = DockStyle.Fill;
                frm.Controls.Add(webBrowser);
                webBrowser.DocumentText = xmlString;
                Button b = new Button();
                b.Dock = DockStyle.Bottom;
                b.Text = "Save";
                b.DialogResult = System.Windows.Forms.DialogResult.OK;
                frm.Controls.Add(b);
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Size = new System.Drawing.Size(640, 700);

                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    FileIO.SaveFile(xmlString.AsBytes1252(), "xml", "Save File");
                }
                frm.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Hides the grid, undocks it, lets pending window messages run and then docks it to Fill
        /// again, so it is laid out anew. The grid always ends up docked to Fill, whatever its dock
        /// setting was before.
        /// </summary>
        public static void RefreshScroll(this DataGridView dgv) {
            dgv.Visible = false;
            dgv.Dock = DockStyle.None;
            Application.DoEvents();
            dgv.Dock = DockStyle.Fill;
            dgv.Visible = true;
        }

        /// <summary>
        /// Unlike the other FromDictionary overload, this keeps existing rows and appends one row
        /// per entry, with the key in the first column and the value in the second.
        /// </summary>
        public static void FromDictionary(this DataGridView dgv, Dictionary<String, String> dic) {
            foreach (String key in dic.Keys) {
                dgv.Rows.Add(key, dic[key]);
            }
        }
    }
}
