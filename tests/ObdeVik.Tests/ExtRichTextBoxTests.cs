/*
 * Drives the RichTextBox search, marking, table-reading and highlighting extensions. The search
 * methods share a ref index with the caller. Each call starts from that index and leaves it where
 * the next search should begin. After the last forward match it is -1, and after the last backward
 * match it is the text length. ToDictionary reads a block of semicolon-separated lines whose first
 * line names the columns, and reports through end the line where the block stops.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// Mono's RichTextBox keeps no background colour in its text, so the marks are read back
    /// from the selection that a call leaves.
    /// </summary>
    public class ExtRichTextBoxTests
    {
        [Fact]
        public void SearchesMarksReplacesAndUnmarks()
        {
            var rtb = new RichTextBox { Text = "one two one two" };
            var host = Ui.Host(rtb);
            int idx = 0;
            rtb.MarkNextSearch("two", ref idx);
            // The match starts at 4, and the index is left one past that start, so the next call
            // finds the following match.
            Assert.Equal(5, idx);
            Assert.Equal(4, rtb.SelectionStart);
            Assert.Equal(ExtRichTextBox.colorSingleSelect, rtb.SelectionBackColor);

            // Unmarking recolours the last match from the single-match colour to the general
            // selection colour.
            rtb.UnmarkLastSearch("two", idx);
            Assert.Equal(4, rtb.SelectionStart);
            Assert.Equal(ExtRichTextBox.colorSelect, rtb.SelectionBackColor);

            // Searching from 5 finds "one" at 8; with replace set, it becomes "ONE" and the three
            // replaced characters stay selected.
            rtb.MarkNextSearch("one", ref idx, true, "ONE");
            Assert.Equal("one two ONE two", rtb.Text);
            Assert.Equal(3, rtb.SelectionLength);

            idx = rtb.Text.Length;
            // A backward search from the text end finds the last "two" at 12 and leaves the index
            // on that match start.
            rtb.MarkPrevSearch("two", ref idx);
            Assert.Equal(12, rtb.SelectionStart);
            Assert.Equal(12, idx);
            rtb.MarkPrevSearch("two", ref idx);
            Assert.Equal(4, rtb.SelectionStart);
            // No "two" lies before 4, so the index wraps back to the text length.
            rtb.MarkPrevSearch("two", ref idx);
            Assert.Equal(rtb.Text.Length, idx);

            // Clearing the colours also drops the selection.
            rtb.ClearSelectionColors();
            Assert.Equal(0, rtb.SelectionLength);
            Assert.Equal(ExtRichTextBox.colorDeselect, rtb.SelectionBackColor);
            rtb.Select(2, 3);
            // StopSelection collapses any selection to the start of the text.
            rtb.StopSelection();
            Assert.Equal(0, rtb.SelectionStart);
            Assert.Equal(0, rtb.SelectionLength);
            host.Close();
        }

        [Fact]
        public void MarkNextStopsAfterTheLastMatch()
        {
            var rtb = new RichTextBox { Text = "one two" };
            int idx = 0;
            // The second search starts past the only match and sets the index to -1; a search from
            // -1 stays there even though "one" is present.
            rtb.MarkNextSearch("two", ref idx);
            rtb.MarkNextSearch("two", ref idx);
            Assert.Equal(-1, idx);
            rtb.MarkNextSearch("one", ref idx);
            Assert.Equal(-1, idx);
        }

        [Fact]
        public void ReadsASemicolonTableBlock()
        {
            var rtb = new RichTextBox();
            // The block starts at the header "Name;Value;"; its trailing ';' adds no empty column,
            // as the two-key row shows.
            rtb.Lines = new[] { "title", "Name;Value;", "a;1;", "b;2", "c;3;x" };
            int end;
            var res = rtb.ToDictionary(1, out end);
            // end is the index just past the last row read, here the line count 5.
            Assert.Equal(5, end);
            Assert.Equal(3, res.Count);
            Assert.Equal(new Dictionary<string, string> { { "Name", "b" }, { "Value", "2" } }, res[1]);
            Assert.Equal("3", res[2]["Value"]);
        }

        [Fact]
        public void AnIndexLineOrALineWithoutSemicolonEndsTheBlock()
        {
            // The line starting with "INDEX" ends the first block, and "end", having no ';', ends
            // the second.
            var rtb = new RichTextBox { Lines = new[] { "Index;Name", "1;a", "INDEX;Value;Unit", "2;3", "end", "x;y" } };
            int end;
            var first = rtb.ToDictionary(0, out end);
            Assert.Equal(2, end);
            Assert.Equal("a", first[0]["Name"]);
            var second = rtb.ToDictionary(end, out end);
            Assert.Equal(4, end);
            // A row shorter than the header gets empty text for the missing column.
            Assert.Equal(new Dictionary<string, string> { { "INDEX", "2" }, { "Value", "3" }, { "Unit", "" } }, second[0]);
            // A start past the last line gives no rows and sets end to 0.
            Assert.Empty(rtb.ToDictionary(9, out end));
            Assert.Equal(0, end);
        }

        [Fact]
        public void HighlightsAWordAndXmlLikeText()
        {
            var rtb = new RichTextBox { Text = "say <a x=\"1\" y=\"2\">one</a> one" };
            var host = Ui.Host(rtb);
            // Tags and attribute names turn blue, quoted values red, and no selection is left
            // behind.
            rtb.HighlightXmlLike();
            Assert.Equal(0, rtb.SelectionLength);
            var colors = new Dictionary<string, Color>
            {
                { "say", Color.Empty }, { "<a", Color.Blue }, { "x=", Color.Blue }, { "\"1\"", Color.Red },
                { "\"2\"", Color.Red }, { ">", Color.Blue }, { "one", Color.Empty }, { "</a>", Color.Blue }
            };
            foreach (var part in colors)
            {
                rtb.Select(rtb.Text.IndexOf(part.Key), part.Key.Length);
                // For plain text the colour is only required not to be blue.
                if (part.Value.IsEmpty)
                    Assert.NotEqual(Color.Blue, rtb.SelectionColor);
                else
                    Assert.Equal(part.Value, rtb.SelectionColor);
            }

            string text = rtb.Text;
            rtb.HighlightText("one", Color.Green);
            // HighlightText changes colours but not the text, apart from a newline it may leave at
            // the end.
            Assert.Equal(text, rtb.Text.TrimEnd('\n'));
            Assert.Equal(0, rtb.SelectionLength);
            host.Close();
        }
    }
}
