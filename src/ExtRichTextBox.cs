/*
 * RichTextBox helpers for search marking, for parsing semicolon-separated blocks into dictionaries
 * and for colouring text. The search methods share an index held by the caller: MarkNextSearch and
 * MarkPrevSearch move it and paint the hit with colorSingleSelect, and UnmarkLastSearch repaints
 * the previous hit with colorSelect. HighlightText edits the RTF directly through ChangeColortable
 * and highlight codes, while the other colouring methods work through the selection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;

namespace ObdeVik
{
    public static class ExtRichTextBox
    {
        public static Color colorSelect = Color.Yellow;
        public static Color colorSingleSelect = Color.Red;
        public static Color colorDeselect = Color.White;
        #region Methods

        public static void UnmarkLastSearch(this RichTextBox rtb, string suchwort, int wortIndex)
        {
            if (wortIndex > 0)
            {
                // wortIndex holds one past the last hit's start, which MarkNextSearch stores, so
                // stepping back finds that hit again.
                wortIndex--;
                wortIndex = rtb.Text.IndexOf(suchwort, wortIndex);
                if (wortIndex >= 0)
                {
                    rtb.Select(wortIndex, suchwort.Length);
                    rtb.SelectionBackColor = colorSelect;
                }
            }
        }
        public static void MarkNextSearch(this RichTextBox rtb, string suchwort, ref int wortIndex, bool doReplace = false, string replace = "")
        {
            if (wortIndex >= 0)
            {
                // Searching "ab" in "xabab" from 0 hits 1 and stores 2, so the next call finds 3.
                // If nothing is found, the index becomes -1 and further calls do nothing until the
                // caller resets it.
                wortIndex = rtb.Text.IndexOf(suchwort, wortIndex);
                if (wortIndex >= 0)
                {
                    rtb.Select(wortIndex, suchwort.Length);
                    if (doReplace)
                    {
                        rtb.SelectedText = replace;
                        // The replacement is reselected so the colour covers the new text, whose
                        // length may differ from the search word.
                        rtb.Select(wortIndex, replace.Length);
                    }
                    rtb.SelectionBackColor = colorSingleSelect;
                    rtb.ScrollToCaret();
                    wortIndex = wortIndex + 1;
                }
            }
        }
        public static void MarkPrevSearch(this RichTextBox rtb, string suchwort, ref int wortIndex)
        {
            // The backward search reverses both the text and the word, then searches forward in
            // the reversed text.
            var ta = rtb.Text.ToCharArray(); System.Array.Reverse(ta); string rtext = new string(ta);
            char[] tb = suchwort.ToCharArray(); System.Array.Reverse(tb); string rsuch = new string(tb);
            // For a text of length 10, wortIndex 6 gives x 4, so only matches ending before
            // original index 6 are found.
            int x = rtext.Length - wortIndex; int k;
            if (x <= rtext.Length)
            {
                k = rtext.IndexOf(rsuch, x);
                if (k >= 0)
                {
                    // The reversed hit is mapped back to its original start: length 10, word
                    // length 2 and k 4 give 4. The next call then looks before it.
                    wortIndex = rtext.Length - k - suchwort.Length;
                    if (wortIndex >= 0)
                    {
                        rtb.Select(wortIndex, suchwort.Length);
                        rtb.SelectionBackColor = colorSingleSelect;
                        rtb.ScrollToCaret();
                    }
                }
                else
                {
                    // With no earlier hit, the index wraps to the end so the next call searches
                    // the whole text again.
                    wortIndex = rtb.Text.Length;
                }
            }
        }
        #endregion
        /// <summary>
        /// konvertiert die Zeilen des TextBoxes in ein Dictionary mit einem Dictionary als value - gedacht für Schlüsselwort | Richtiger Eintrag , z.B. test.hgl | title...
        /// Das Dictionary dieses Dictionaries enthält die Felder aus der Kopfzeile als Key und die Spalten-Werte als value
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> ToDictionary(this RichTextBox rtb, int startLineIdx, out int endLineIdx)
        {
            Dictionary<int, Dictionary<string, string>> res = new Dictionary<int, Dictionary<string, string>>();
            // The line at startLineIdx is the header, and its ';' fields become keys. The rows
            // that follow are read until a line starts with "index" in any case or has no ';',
            // which includes an empty line.
            var nof = rtb.Lines.Count();
            // If startLineIdx is past the last line, endLineIdx stays 0 and the result is empty.
            endLineIdx = 0;
            if (nof > startLineIdx)
            {
                var keys = rtb.Lines[startLineIdx].Split(';');
                var nok = keys.Count();
                // If the text ends without a block terminator, endLineIdx is the line count.
                endLineIdx = nof;
                for (int zeile = startLineIdx + 1; zeile < nof; zeile++)
                {
                    var values = rtb.Lines[zeile].Split(';');
                    var nov = values.Count();
                    if (nov > 0)
                    {
                        if (values[0].ToLower() == "index" || nov == 1) // beendet den Import bei einem neuen Block
                        {
                            endLineIdx = zeile;
                            break;
                        }
                        var dic = new Dictionary<string, string>();
                        // A short row gets empty strings for its missing columns, and extra values
                        // are ignored. Empty or repeated header names are skipped, so header
                        // "a;b;c" and row "1;2" give a=1, b=2, c="".
                        for (int sp = 0; sp < nok; sp++)
                        {
                            if (sp < nov)
                            {
                                if (!string.IsNullOrEmpty(keys[sp]) && !dic.Keys.Contains(keys[sp]))
                                    dic.Add(keys[sp], values[sp]);
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(keys[sp]) && !dic.Keys.Contains(keys[sp]))
                                    dic.Add(keys[sp], "");
                            }
                        }
                        // Keys count 0, 1, 2 in row order, independent of line numbers.
                        res.Add(res.Keys.Count, dic);
                    }
                }
            }
            return res;
        }

#region clear selection colors
        /// <summary>
        /// Entfernt die Formatierung für die Farbmarkierung
        /// </summary>
        public static void ClearSelectionColors(this RichTextBox myRtb)
        {
            myRtb.SelectAll();
            myRtb.SelectionBackColor = colorDeselect;
            myRtb.SelectionColor = Color.Black;
            myRtb.DeselectAll();
        }
#endregion
#region highlight XML
        /// <summary>
        /// Colours every tag, from its '&lt;' through the next '&gt;', blue, and each double-quoted
        /// attribute value inside a tag red. Text outside tags keeps its colour.
        /// </summary>
        public static void HighlightXmlLike(this RichTextBox myRtb)
        {
            string text = myRtb.Text;
            int start = text.IndexOf('<');
            while (start >= 0)
            {
                int end = text.IndexOf('>', start);
                if (end < 0) break;
                myRtb.Select(start, end - start + 1);
                myRtb.SelectionColor = Color.Blue;
                // Only quote pairs that close before the '>' are coloured, so in <a x="1"> the "1"
                // is red with its quotes.
                int quote = text.IndexOf('"', start);
                while (quote >= 0 && quote < end)
                {
                    int quoteEnd = text.IndexOf('"', quote + 1);
                    if (quoteEnd < 0 || quoteEnd > end) break;
                    myRtb.Select(quote, quoteEnd - quote + 1);
                    myRtb.SelectionColor = Color.Red;
                    quote = text.IndexOf('"', quoteEnd + 1);
                }
                start = text.IndexOf('<', end);
            }
            myRtb.DeselectAll();
        }
        #endregion
#region stop selection
        /// <summary>
        /// Entfernt die selection, ohne die Farbeinstellung zu ändern
        /// </summary>
        public static void StopSelection(this RichTextBox myRtb)
        {
            // With an empty selection, these colours apply only to text typed at the caret, so
            // existing colours stay.
            myRtb.SelectionStart = 0;
            myRtb.SelectionLength = 0;
            myRtb.SelectionColor = Color.Black;
            myRtb.SelectionBackColor = Color.White;
        }
        #endregion
#region change colortable
        private static void ChangeColortable(this RichTextBox myRtb ,ref StringBuilder sb, Color color)
        {
            // The new table has black at index 1, white at 2 and the requested colour at 3, which
            // is the entry \highlight3 uses.
            string colortbl = "{\\colortbl ;\\red0\\green0\\blue0;\\red255\\green255\\blue255;\\red" + color.R.ToString() + "\\green" + color.G.ToString() + "\\blue" + color.B.ToString() + ";}\r\n";
            // Offsets are read from myRtb.Rtf but applied to sb, which match only because sb is an
            // unedited copy of Rtf. The line after the first break is cut only if a second break
            // comes before "viewkind", and the new table goes in at the first break.
            int colorpos = myRtb.Rtf.IndexOf("\r\n");
            //si <= 0 bedeutet, dass die farbtabelle nicht im Rtf enhalten ist
            if (colorpos >= 0)
            {
                int secondColorPos = myRtb.Rtf.IndexOf("\r\n", colorpos + 1);
                int viewKindPos = myRtb.Rtf.IndexOf("viewkind");
                if (viewKindPos > secondColorPos && secondColorPos != -1)
                {
                    sb.Remove(colorpos, secondColorPos - colorpos);
                }
                sb.Insert(colorpos, colortbl);
            }
        }
        #endregion
#region Highlight an arbitrarily string variable
        public static void HighlightText(this RichTextBox myRtb, string word, Color color, bool backColor = false)
        {
            // StringBuilder.Replace throws on an empty search string, so this returns early.
            if (word == "") return;
            myRtb.SuspendLayout();
            var sb = new StringBuilder(myRtb.Rtf);
            //farbtabelle muss umgesetzt werden
            ChangeColortable(myRtb, ref sb, color);
            //Wort wird ausgewählt, Farbliche Setzung erfolgt im Rtf-Code
            sb.Replace(word, @"\highlight3 " + word + @"\highlight0 ");
            myRtb.Rtf = sb.ToString();
            //Auswahl wird entfernt, ohne dass die Farben verändert werden
            myRtb.StopSelection();
            myRtb.ResumeLayout();
        }
#endregion
    }
}
