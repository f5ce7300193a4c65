/*
 * Covers the string extensions: hex, Base64 and code page 1252 conversions, PEM wrapping, cutting
 * at markers, ISO date and number parsing, edit distance, list and pair extraction, gzip round
 * trips and showing text in a window. Unreadable input is expected to give empty arrays, empty
 * text, 0 or DateTime.MinValue rather than exceptions. Bad hex pairs also open a message box,
 * which a Ui timer closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtStringTests
    {
        [Fact]
        public void ConvertsHexAndBase64Text()
        {
            // Eight hex digits are read as a 32-bit pattern, so all F's give -1.
            Assert.Equal(-1, "FFFFFFFF".HexStringToInt32());
            Assert.Equal(0xAB, "AB".HexStringToByte());
            Assert.Equal(new byte[] { 0x0A, 0xFF }, "0A-FF".HexStringToBytes("-"));
            // Code page 1252 stores "ä" as the single byte 0xE4.
            Assert.Equal(new byte[] { 0x41, 0xE4 }, "A\u00e4".AsBytes1252());
            Assert.Equal(new byte[] { 0x68, 0x69 }, "hi".AsBytes(Encoding.ASCII));
            string b64 = "hi".AsBase64(Encoding.ASCII);
            Assert.Equal("aGk=", b64);
            Assert.Equal(new byte[] { 0x68, 0x69 }, b64.Base64ToBytes());
            // The decoded bytes are printed as dash-separated hex pairs.
            Assert.Equal("68-69", b64.Base64ToHexString());
            Assert.Equal("hi", b64.Base64ToString(Encoding.ASCII));
            Assert.Equal("\u00e4", "5A==".Base64ToString1252());
        }

        [Fact]
        public void EachBadHexPairShowsAMessageAndBecomesZero()
        {
            int boxes = 0;
            // keep is true, so every box is closed; "ZZ" and "XY" each open one and become 0,
            // while "0A" is read normally.
            using (Ui.OnForm(Ui.IsMessageBox, f => { boxes++; f.Close(); }, true))
                Assert.Equal(new byte[] { 0, 0x0A, 0 }, "ZZ0AXY".HexStringToBytes());
            Assert.Equal(2, boxes);
            // Empty input gives an empty array without a message.
            Assert.Empty("".HexStringToBytes());
        }

        [Fact]
        public void BadBase64GivesAnEmptyArray()
        {
            Assert.Empty("not base64!".Base64ToBytes());
            // null is also accepted and gives an empty array.
            Assert.Empty(((string)null).Base64ToBytes());
        }

        [Fact]
        public void WrapsBase64AsPemAndReadsItBack()
        {
            string b64 = new string('A', 100);
            string pem = b64.AsPem("KEY");
            // The body is broken into 64-character lines, so 100 characters give lines of 64 and
            // 36, each ending in '\n'.
            Assert.Equal("-----BEGIN KEY-----\n" + new string('A', 64) + "\n" + new string('A', 36) + "\n-----END KEY-----\n", pem);
            Assert.Equal(b64, pem.Base64FromPem());
            // Text without PEM markers gives empty text.
            Assert.Equal("", "no pem here".Base64FromPem());
        }

        [Fact]
        public void CutsAndCleansText()
        {
            // SubstringFrom cuts after the first "=" only, keeping the later one.
            Assert.Equal("b=c", "a=b=c".SubstringFrom("="));
            Assert.Equal("a", "a;b".SubstringTo(";"));
            Assert.Equal("abc", "a\r\nb\tc".RemoveCRLFTAB());
            // Only lower-case umlauts and ß are replaced; the capital Ä is kept.
            Assert.Equal("aeoeuess\u00c4", "\u00e4\u00f6\u00fc\u00df\u00c4".ReplaceUmlaute());
            Assert.Equal("cba", "abc".Reverse());
        }

        [Fact]
        public void MarkerMissingOrAtTheEndLeavesTheTextWhole()
        {
            Assert.Equal("abc", "abc".SubstringFrom("x"));
            // A marker that ends the text gives the whole text back rather than empty text.
            Assert.Equal("abc=", "abc=".SubstringFrom("="));
            Assert.Equal("a;b;", "a;b;".SubstringTo(";"));
        }

        [Fact]
        public void SubstringFromCutsAfterTheWholeMarker()
        {
            // The cut lies after all three marker characters, not after the first one.
            Assert.Equal("host/x", "https://host/x".SubstringFrom("://"));
        }

        [Fact]
        public void ReadsIsoDatesAndNumbers()
        {
            var dt = new DateTime(2020, 1, 2, 3, 4, 5);
            Assert.Equal(dt, "2020-01-02T03:04:05Z".IsoDateStringToDateTime());
            // The double form is the OLE Automation date and the long form the Windows file time
            // of the same local moment.
            Assert.Equal(dt.ToOADate(), "2020-01-02T03:04:05".IsoDateStringToDouble());
            Assert.Equal(dt.ToFileTime(), "2020-01-02T03:04:05".IsoDateStringToLong());
            // The "-07:00" offset is removed from the text, not applied to the time.
            Assert.Equal("2020-01-02T03:04:05", ExtString.RemoveTimezone("2020-01-02T03:04:05-07:00"));
            // AsDouble reads a date with an offset as the OLE date of the time as written,
            // ignoring the offset.
            Assert.Equal(dt.ToOADate(), "2020-01-02T03:04:05+01:00".AsDouble());
            Assert.Equal(-42, "-42".AsDouble());
            Assert.True("65535".IsValidUshort());
            // 65536 is one past the ushort maximum.
            Assert.False("65536".IsValidUshort());
            Assert.True("-1".IsValidInt32());
            // The TextBox text is parsed; an empty box gives 0.
            Assert.Equal(42, new TextBox { Text = "42" }.ToDouble());
        }

        [Fact]
        public void UnreadableDatesAndNumbersGiveTheFallback()
        {
            Assert.Equal(DateTime.MinValue, "no date".IsoDateStringToDateTime());
            Assert.Equal(0, "no date".IsoDateStringToDouble());
            Assert.Equal(0, "no date".IsoDateStringToLong());
            Assert.Equal("2020-01-02", ExtString.RemoveTimezone("2020-01-02"));
            Assert.Equal(0, "x".AsDouble());
            Assert.False("x".IsValidInt32());
            Assert.Equal(0, new TextBox().ToDouble());
        }

        [Fact]
        public void EditDistance()
        {
            // Edit distance: turning kitten into sitting takes three single-character edits.
            Assert.Equal(3, "kitten".Similar("sitting"));
            // null counts as empty text, so the distance is the other string's length.
            Assert.Equal(3, ((string)null).Similar("abc"));
            Assert.Equal(2, "ab".Similar(""));
            Assert.Equal(0, "".Similar(null));
        }

        [Fact]
        public void ExtractListStartsAfterTheWholeStartMarker()
        {
            // Items begin after the whole start marker and end before the end marker.
            Assert.Equal(new[] { "tea", "milk" }, "<li>tea</li><li>milk</li>".ExtractList("<li>", "</li>"));
        }

        [Fact]
        public void ExtractListWithSeparatorStartsAfterTheWholeStartOfList()
        {
            // The text between "[[" and "]]" is split on '|'.
            Assert.Equal(new[] { "4", "5", "6" }, "data=[[4|5|6]]".ExtractList("[[", "]]", '|', false));
        }

        [Fact]
        public void PullsListsAndPairsOutOfText()
        {
            // The last "<" has no closing ">" and adds no item.
            Assert.Equal(new[] { "a", "b" }, "<a> <b> <c".ExtractList("<", ">"));
            Assert.Equal(new[] { "a" }, "/*a*/*b*/".ExtractList("/*", "*/"));
            Assert.Equal(new[] { "", "a", "", "b" }, "x[a,,b]y".ExtractList("[", "]", ','));
            // Without brackets the default gives one empty entry, and false gives none.
            Assert.Equal(new[] { "" }, "none".ExtractList("[", "]", ','));
            Assert.Empty("none".ExtractList("[", "]", ',', false));
            // Pairs inside both braces and parentheses are read, split at '='; the bare "x"
            // between them adds no key.
            var d = "{a=1, b=2} x (y=3)".ToDictionary();
            Assert.Equal("1", d["a"]);
            Assert.Equal("2", d["b"]);
            Assert.Equal("3", d["y"]);
        }

        [Fact]
        public void GzipsTextAndBack()
        {
            string text = "Gr\u00fc\u00dfe " + new string('x', 500);
            string zipped = text.DeflateGzip();
            // The repeated x's make the compressed text shorter, and the umlauts and ß survive the
            // round trip.
            Assert.True(zipped.Length < text.Length);
            Assert.Equal(text, zipped.InflateGzip());
        }

        [Fact]
        public void ShowsTextModalWithTheEditedTextOrModeless()
        {
            // The timer edits the dialog's first control and closes the dialog, so ShowDialog
            // returns the edited text.
            Ui.OnForm(f => f.Text == "modal", f => { f.Controls[0].Text = "edited"; f.Close(); });
            Assert.Equal("edited", "original".ShowDialog("modal"));

            "shown".Show("modeless");
            // Show returned without blocking, so the form is still open here and is closed by
            // hand.
            var form = Application.OpenForms.Cast<Form>().Single(f => f.Text == "modeless");
            Assert.True(form.Visible);
            Assert.Equal("shown", form.Controls[0].Text);
            form.Close();
        }
    }
}
