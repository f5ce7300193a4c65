 /*
  * Extension methods on string that convert between hex, Base64, PEM, byte arrays and gzip text,
  * parse ISO-style dates and numbers into doubles, cut and split text around marker patterns, and
  * show text in a simple window. Byte conversions use either an Encoding chosen by the caller or
  * code page 1252, and the gzip pair uses 1252 in both directions so the compressed bytes can
  * travel as a string. Parsing helpers mostly swallow failures and return 0, MinValue, an empty
  * array or the input unchanged. HexStringToBytes instead reports each bad pair in a message box.
  */
 using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Globalization;

namespace ObdeVik
{
    public static class ExtString
    {
        /// <summary>
        /// Convert.ToInt32 with base 16 reads the digits as a 32-bit two's complement value, so
        /// "FFFFFFFF" gives -1 and "7F" gives 127; invalid digits throw.
        /// </summary>
        public static int HexStringToInt32(this String hexString)
        {
            return Convert.ToInt32(hexString, 16);
        }
        /// <summary>
        /// Accepts at most two hex digits: "FF" gives 255, while "100" throws an OverflowException.
        /// </summary>
        public static byte HexStringToByte(this String hexString)
        {
            return Convert.ToByte(hexString, 16);
        }
        /// <summary>
        /// Removes the optional splitter, then reads the rest two characters at a time; "0A-FF"
        /// with splitter "-" yields {0x0A, 0xFF}, which also undoes the dashed form produced by
        /// Base64ToHexString.
        /// </summary>
        public static byte[] HexStringToBytes(this String hexString, string splitter = "")
        {
            string s = string.IsNullOrEmpty(splitter) ? hexString : hexString.Replace(splitter, "");

            // Empty text, or null when no splitter is given, returns an empty array instead of
            // null.
            if (!string.IsNullOrEmpty(s))
            {
                // Integer division drops a trailing odd character: "ABC" gives one byte, 0xAB.
                byte[] b = new byte[s.Length / 2];

                int length = b.Length;
                int i = 0;
                int index = 0;
                for (; i < length; i++)
                {
                    index = i * 2;
                    try
                    {
                        b[i] = byte.Parse(s.Substring(index, 2),
                                                   NumberStyles.HexNumber);
                    }
                    catch
                    {
                        // A pair that is not hex becomes 0, and the loop continues with the next
                        // pair once the message box is closed, so the array length is kept.
                        b[i] = 0;
                        MessageBox.Show("Format Exception: angegebener Wert ist kein HexByte (" + s.Substring(index, 2) + ")");
                    }
                }
                return (b);
            }
            else
                return new byte[0];
        }
        /// <summary>
        /// Returns what follows the first occurrence of startFrom, so "key=value" with "=" gives
        /// "value". If the marker is missing, or the text ends with it (even when it also occurs
        /// earlier, as in "a=b="), the whole text comes back unchanged.
        /// </summary>
        public static string SubstringFrom(this string text, string startFrom)
        {
            if (text.Contains(startFrom) && text.EndsWith(startFrom) == false)
            {
                int idx = text.IndexOf(startFrom);
                return text.Substring(idx + startFrom.Length);
            }
            else
                return text;
        }
        /// <summary>
        /// Mirror of SubstringFrom: returns what precedes the first occurrence of endOn, so
        /// "key=value" gives "key", under the same rule that a missing marker or one at the very
        /// end leaves the text unchanged.
        /// </summary>
        public static string SubstringTo(this string text, string endOn)
        {
            if (text.Contains(endOn) && text.EndsWith(endOn) == false)
            {
                int idx = text.IndexOf(endOn);
                return text.Substring(0, idx);
            }
            else
                return text;
        }
        public static DateTime IsoDateStringToDateTime(this string text)
        {
            // Turning the ISO 'T' separator and 'Z' suffix into spaces lets DateTime.TryParse,
            // which uses the current culture, read "2020-01-02T03:04:05Z" with the time taken as
            // written and no UTC adjustment.
            string cleanIso = text.Replace('T', ' ').Replace('Z', ' ');

            DateTime dt;
            // Unparsable text yields DateTime.MinValue, which IsoDateStringToDouble and
            // IsoDateStringToLong map to 0.
            if (DateTime.TryParse(cleanIso, out dt))
                return dt;
            else
                return DateTime.MinValue;
        }
        /// <summary>
        /// Converts to an OLE Automation date, a day count with the time of day as the fraction,
        /// and returns 0 on parse failure.
        /// </summary>
        public static double IsoDateStringToDouble(this string text)
        {
            var dt = IsoDateStringToDateTime(text);
            if (dt == DateTime.MinValue)
                return 0;
            else
                return dt.ToOADate();
        }
        /// <summary>
        /// Converts to a Windows file time in 100-nanosecond ticks, treating the parsed value as
        /// local time, and returns 0 on parse failure.
        /// </summary>
        public static long IsoDateStringToLong(this string text)
        {
            var dt = IsoDateStringToDateTime(text);
            if (dt == DateTime.MinValue)
                return 0;
            else
                return dt.ToFileTime();
        }
        /// <summary>
        /// Cuts off a trailing UTC offset at the last '+' past the first character, or else at the
        /// last '-' beyond index 10 so the dashes inside "yyyy-MM-dd" are kept:
        /// "2020-01-02T03:04:05-07:00" becomes "2020-01-02T03:04:05", while "2020-01-02" is
        /// returned as is.
        /// </summary>
        public static string RemoveTimezone(string isodate)
        {
            string iso = "";
            var plus = isodate.LastIndexOf("+");
            var minus = isodate.LastIndexOf("-");
            if (plus > 0)
                iso = isodate.Substring(0, plus);
            else if (minus > 0 && minus > 10)            // minus must not be. behind day
                iso = isodate.Substring(0, minus);
            else
                iso = isodate;
            return iso;
        }
        /// <summary>
        /// Text with 'T' or 'Z' is taken as an ISO date and returned as an OLE Automation date;
        /// anything else goes through double.TryParse in the current culture and gives 0 when that
        /// fails.
        /// </summary>
        public static double AsDouble(this string text)
        {
            string txt = text;
            // A leading minus survives, because RemoveTimezone only cuts at a '-' beyond index 10,
            // so "-5" stays "-5".
            if (txt.Contains("+") || txt.Contains("-")) // -07:00 at end 
                txt = RemoveTimezone(text);
            if (txt.Contains("T") || txt.Contains("Z"))
                return txt.IsoDateStringToDouble();
            double outdouble = 0;

            double.TryParse(txt, out outdouble);
            return outdouble;
        }

        /// <summary>
        /// Line feeds, carriage returns and tabs are deleted rather than replaced with spaces, so
        /// "a\r\nb" becomes "ab".
        /// </summary>
        public static string RemoveCRLFTAB(this string text)
        {
            StringBuilder sb = new StringBuilder(text);
            sb.Replace("\n", "");
            sb.Replace("\r", "");
            sb.Replace("\t", "");
            return sb.ToString();
        }
        /// <summary>
        /// Only lowercase umlauts and ß are transliterated; uppercase Ä, Ö and Ü are left as they
        /// are.
        /// </summary>
        public static string ReplaceUmlaute(this string text)
        {
            StringBuilder sb = new StringBuilder(text);
            sb.Replace("ä", "ae");
            sb.Replace("ö", "oe");
            sb.Replace("ü", "ue");
            sb.Replace("ß", "ss");
            return sb.ToString();
        }
        /// <summary>
        /// Reverses the UTF-16 code units, so "abc" becomes "cba".
        /// </summary>
        public static string Reverse(this string text)
        {
            Char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new String(chars);
        }
        public static byte[] AsBytes(this string text, Encoding enc)
        {
            return enc.GetBytes(text);
        }
        public static byte[] AsBytes1252(this string text)
        {
            return text.AsBytes(Encoding.GetEncoding(1252));
        }
        public static string AsBase64(this string text, Encoding enc)
        {
            byte[] b = text.AsBytes(enc);
            return Convert.ToBase64String(b);
        }

        /// <summary>
        /// Empty, null or malformed Base64 yields an empty array because the FormatException is
        /// swallowed, so callers cannot tell bad input from empty input.
        /// </summary>
        public static byte[] Base64ToBytes(this string base64)
        {
            byte[] b = new byte[0];
            if (!string.IsNullOrEmpty(base64))
            {
                try
                {
                    b = Convert.FromBase64String(base64);
                }
                catch
                {
                }
            }
            return b;
        }
        /// <summary>
        /// BitConverter.ToString gives uppercase hex pairs joined by dashes, so "AP8=" becomes
        /// "00-FF"; invalid Base64 gives an empty string.
        /// </summary>
        public static string Base64ToHexString(this string base64)
        {
            return BitConverter.ToString(base64.Base64ToBytes());
        }
        public static string Base64ToString(this string base64, Encoding enc)
        {
            return enc.GetString(base64.Base64ToBytes());
        }
        public static string Base64ToString1252(this string base64)
        {
            Encoding enc = Encoding.GetEncoding(1252);
            return enc.GetString(base64.Base64ToBytes());
        }
        /// <summary>
        /// Wraps Base64 text in BEGIN and END lines carrying the keyword and breaks it into lines
        /// of 64 characters. Existing line feeds are removed first, so the wrapping is always
        /// recomputed; 100 characters give a 64-character line and a 36-character line.
        /// </summary>
        public static string AsPem(this string base64, string keyword = "CERTIFICATE")
        {
            string b64 = base64.Replace("\n", "");

            int l = b64.Length;
            StringBuilder sb = new StringBuilder();
            sb.Append("-----BEGIN ");   // "-----BEGIN CERTIFICATE-----\n";
            sb.Append(keyword);
            sb.Append("-----");         // "-----BEGIN CERTIFICATE-----\n"

            for (int i = 0; i < l; i++)
            {
                // At i = 0 this adds the break after the header, and after that one break before
                // every 64th character.
                if (i % 64 == 0)
                    sb.Append("\n");
                sb.Append(b64[i]);
            }
            sb.Append("\n-----END ");  // "\n-----END CERTIFICATE-----\n";
            sb.Append(keyword);
            sb.Append("-----\n");

            return sb.ToString();
        }
        /// <summary>
        /// Returns the Base64 body between header and footer with line feeds removed. The search
        /// starts at index 1, which skips the opening dashes and finds the ones closing the BEGIN
        /// line: in "-----BEGIN X-----\nAAAA\n-----END X-----" start is 17, end is 23 and the
        /// result is "AAAA".
        /// </summary>
        public static string Base64FromPem(this string pemText)
        {
            if (string.IsNullOrEmpty(pemText))
                return pemText;

            var start = pemText.IndexOf("-----", 1) + 5;
            var end = pemText.IndexOf("-----", start);
            string cert = "";
            // If no second marker is found, end is -1 and the result is an empty string.
            if (start > 0 && end > 0 && start < end)
                cert = pemText.Substring(start, end - start);

            cert = cert.Replace("\n", "");

            return cert;

        }
        /// <summary>
        /// Shows the text in a modal window and returns the possibly edited text, read from the
        /// RichTextBox that CreateForm adds as the only control; the using block disposes the form
        /// afterwards.
        /// </summary>
        public static string ShowDialog(this string text, string title = "")
        {
            using (Form rt = CreateForm(text, title))
            {
                rt.ShowDialog();
                return rt.Controls[0].Text;
            }
        }
        /// <summary>
        /// Non-modal variant: returns immediately, and the form is left open until the user closes
        /// it.
        /// </summary>
        public static void Show(this string text, string title = "")
        {
            Form rt = CreateForm(text, title);
            rt.Show();
        }
        /// <summary>
        /// Builds a centered 640x640 tool window whose single control is a RichTextBox filling it;
        /// ShowDialog relies on that control being at index 0.
        /// </summary>
        private static Form CreateForm(string text, string title)
        {
            Form rt = new Form();
            rt.StartPosition = FormStartPosition.CenterScreen;
            rt.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            rt.Size = new System.Drawing.Size(640, 640);
            rt.Text = title;
            RichTextBox rtb = new RichTextBox();
            rtb.Dock = DockStyle.Fill;
            rt.Controls.Add(rtb);
            rtb.Text = text;
            return rt;
        }
        /// <summary>
        /// Computes the Levenshtein edit distance between two strings
        /// </summary>
        /// <param name="s">string to compare with t</param>
        /// <param name="t">string to compare with s</param>
        public static int Similar(this String s, String t)
        {
            // A null or empty side costs the full length of the other, so "" against "abc" gives
            // 3.
            if (string.IsNullOrEmpty(s))
            {
                if (string.IsNullOrEmpty(t))
                    return 0;
                return t.Length;
            }
            if (string.IsNullOrEmpty(t))
            {
                return s.Length;
            }

            int n = s.Length; //length of s
            int m = t.Length; //length of t
            // d[i, j] holds the distance between the first i characters of s and the first j
            // characters of t, so d[n, m] is the result; "kitten" against "sitting" gives 3.
            int[,] d = new int[n + 1, m + 1]; // matrix

            int cost; // cost

            // Step 1

            for (int i = 0; i <= n; d[i, 0] = i++) ;
            // Row 0 and column 0 are the cost of building a prefix from nothing, that is j
            // insertions or i deletions.
            for (int j = 1; j <= m; d[0, j] = j++) ;

            // Step 2

            for (int i = 1; i <= n; i++)
            {

                //Step 3

                for (int j = 1; j <= m; j++)
                {

                    //Step 4

                    cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

                    // Step 5

                    int a = d[i - 1, j] + 1;
                    int b = d[i, j - 1] + 1;
                    int c = d[i - 1, j - 1] + cost;

                    // Takes the cheapest of deleting from s (a), inserting into s (b), or keeping
                    // or substituting the current character (c).
                    d[i, j] = Math.Min(Math.Min(a, b), c);
                }
            }

            // Step 7

            return d[n, m];
        }
        /// <summary>
        /// TryParse in the current culture returns false for null and for anything outside 0 to
        /// 65535, such as "-1" or "70000".
        /// </summary>
        public static bool IsValidUshort(this string input)
        {
            ushort value = 0;
            return ushort.TryParse(input, out value);
        }
        public static bool IsValidInt32(this string input)
        {
            Int32 value = 0;
            return Int32.TryParse(input, out value);
        }

        /// <summary>
        /// Ueber die Textsuche wird eine Liste erzeugt aufgrunf´er vorkommenden Start- und Endmuster
        /// von den einzelnen Elementen. So koennen Listen von Inhalten erzeugt werden, die ueblicherweise
        /// nicht wohlgeformt sind
        /// </summary>
        /// <param name="text">Text, in dem gesucht wird</param>
        /// <param name="musterAnfang">Anfang eines Elementes</param>
        /// <param name="musterEnde">Ende eines Elementes</param>
        public static List<String> ExtractList(this string text, string musterAnfang, string musterEnde)
        {
            List<String> listeZurueck = new List<String>();
            int i = -1;
            int j = 0;

            // Collects every non-overlapping piece between a start marker and the next end marker,
            // so "<a>1</a><a>2</a>" with "<a>" and "</a>" gives ["1", "2"]. The search resumes
            // after each end marker, and a start marker without a matching end stops the scan and
            // drops that last piece.
            while ((i = text.IndexOf(musterAnfang, j)) != -1)
            {
                i += musterAnfang.Length;
                j = text.IndexOf(musterEnde, i);
                if (j != -1)
                {
                    listeZurueck.Add(text.Substring(i, j - i));
                    j += musterEnde.Length;
                    i = j;
                }
                else
                {
                    break;
                }
            }
            return listeZurueck;
        }

        /// <summary>
        /// Takes the text between the first startOfList and the next endOfList after it and splits
        /// it on separator, optionally preceded by an empty entry. "x[a;b]y" with "[", "]" and ';'
        /// gives ["", "a", "b"]; if either marker is missing, only the optional empty entry is
        /// returned.
        /// </summary>
        public static List<String> ExtractList(this string text, string startOfList, string endOfList, char separator, bool addEmpty = true)
        {
            List<String> liReturn = new List<string>();
            if (addEmpty)
                liReturn.Add("");

            var idx = text.IndexOf(startOfList);
            if (idx >= 0)
            {
                string result = text.Substring(idx + startOfList.Length);
                var end = result.IndexOf(endOfList);
                if (end >= 0)
                {
                    result = result.Substring(0, end);

                    string[] split = result.Split(separator);

                    foreach (string s in split)
                    {
                        liReturn.Add(s);
                    }
                }
            }
            return liReturn;
        }

        /// <summary>
        /// Liste aus Zeile im type {"Value","ParmValue"} erzeugen
        /// nur Eintraege Value werden im Format {"Value","ParmValue"} zurueck gegeben
        /// gibt eine Liste zurueck
        /// </summary>
        /// <param name="text">text in dem gesucht wird</param>
        public static Dictionary<string, string> ToDictionary(this string text)
        {
            // Gathers key=value pairs from loosely formatted text in two passes. The first pass
            // splits each '{' segment on commas and spaces, and the second splits the whole text
            // on commas and only adds keys the first pass did not produce. "{a=1, b=2}" gives a →
            // "1" and b → "2".
            Dictionary<string, string> outDic = new Dictionary<string, string>();
            string[] split = text.Split(new char[] { '{' });
            foreach (string s in split)
            {
                string[] split1 = s.Split(new char[] { ',', ' ' });
                AppendToDictionary(split1, outDic);
            }
            string[] split2 = text.Split(new char[] { ',' });
            AppendToDictionary(split2, outDic);

            return outDic;
        }
        /// <summary>
        /// Splits each token on '='; even-indexed pieces are keys and each is followed by its
        /// value, so "a=b=c" yields a → "b" and c → "". Brackets and braces become spaces, and only
        /// the text after the last inner space is kept as the key, so "foo bar=1" gives key "bar".
        /// </summary>
        private static void AppendToDictionary(string[] split, Dictionary<string, string> dic)
        {
            string[] outputItems;
            int idx;
            foreach (string s in split)
            {
                outputItems = s.Split(new char[] { '=' });

                int i = 0;
                if (outputItems.Length > 1)
                {
                    foreach (string item in outputItems)
                    {
                        if (i % 2 == 0)
                        {
                            string key = item.Replace('(', ' ').Replace(')', ' ').Replace('}', ' ').Replace('{', ' ');
                            idx = key.LastIndexOf(' ');
                            if (idx > 0)
                                key = key.Substring(idx);

                            key = key.Trim();
                            // A key that is already present is skipped, so the first value found
                            // for it is kept.
                            if (dic.ContainsKey(key) == false)
                            {
                                string value = outputItems.Length > i + 1 ? outputItems[i + 1] : "";

                                value = value.Replace('(', ' ').Replace(')', ' ').Replace('}', ' ').Replace('{', ' ');
                                dic.Add(key, value.Trim());
                            }
                        }
                        i++;
                    }
                }
            }
        }
        /// <summary>
        /// Gzip-compresses the code page 1252 bytes of the text and returns the compressed bytes as
        /// a string via AsString1252. InflateGzip reverses this with AsBytes1252, so both
        /// directions must keep the same code page.
        /// </summary>
        public static string DeflateGzip(this string text)
        {
            MemoryStream memStream = new MemoryStream();
            GZipStream gzStream = new GZipStream(memStream, CompressionMode.Compress);

            byte[] bBuffer = text.AsBytes1252();
            gzStream.Write(bBuffer, 0, bBuffer.Length);
            gzStream.Flush();
            // Closing the gzip stream writes the final block and trailer into memStream; ToArray
            // still works on a closed MemoryStream, but reading before Close would miss that data.
            gzStream.Close();
            byte[] bZipped = memStream.ToArray();
            memStream.Close();

            return bZipped.AsString1252();
        }
        /// <summary>
        /// Turns the string back into 1252 bytes, decompresses them in 1024-byte chunks until Read
        /// returns 0, and decodes the result as 1252 again; data that is not gzip makes GZipStream
        /// throw, and that exception propagates.
        /// </summary>
        public static string InflateGzip(this string text)
        {
            byte[] bcompressed = text.AsBytes1252();

            MemoryStream ms = new MemoryStream(bcompressed);
            GZipStream gs = new GZipStream(ms, CompressionMode.Decompress);

            MemoryStream usms = new MemoryStream();
            byte[] bBuffer = new byte[1024];
            while (true)
            {
                int i = gs.Read(bBuffer, 0, bBuffer.Length);
                // The final zero-length write is harmless, and the loop exits right after it.
                usms.Write(bBuffer, 0, i);
                if (i == 0)
                    break;
            }
            usms.Flush();
            gs.Close();

            byte[] bResult = usms.ToArray();
            ms.Close();
            usms.Close();

            return bResult.AsString1252();
        }
    }
}
