/*
 * Exercises the string-to-string dictionary extensions. Typed reads fall back to empty text, 0,
 * false or DateTime.MinValue. The tests also cover in-place edits, parsing of semicolon-separated
 * key|value entries, merging, and a file-map entry that points into the store folder. Each test
 * builds its own dictionaries, so no state is shared between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtDictionaryTests
    {
        [Fact]
        public void LooksUpAndEditsValues()
        {
            var when = new DateTime(2020, 1, 2, 3, 4, 5);
            var d = new Dictionary<string, string>
            {
                { "weight", "ca. 42 kg" }, { "flag", "True" }, { "when", when.ToFileTime().ToString() }, { "empty", "" }
            };
            Assert.Equal("ca. 42 kg", d.GetFirstValue());
            Assert.Equal("True", d.GetValue("flag"));
            // The partial key "la" finds the value of "flag", the only key that contains it.
            Assert.Equal("True", d.GetValueByPartialKey("la"));
            // The number is read out of "ca. 42 kg", so text around the digits does not stop the
            // read.
            Assert.Equal(42, d.GetIntValue("weight"));
            Assert.True(d.GetBoolValue("flag"));
            // The value is stored as a Windows file-time count and comes back as the same
            // DateTime.
            Assert.Equal(when, d.GetDateTimeValue("when"));
            Assert.True(d.HasValues());

            d.SetValue("flag", "false");
            d.SetValue("new", "n");
            Assert.False(d.GetBoolValue("flag"));
            Assert.Equal("n", d["new"]);

            var pairs = new Dictionary<string, string>();
            // Entries are split on ';' and then on '|'; the "bad" entry has no '|' and adds
            // nothing.
            Assert.True(pairs.FromSplitString("a|1;b|2;bad"));
            // AsString writes each key directly before its value, with no separators.
            Assert.Equal("a1b2", pairs.AsString());
            // Merge keeps the existing value 1 for "a" and adds only the new key "c".
            pairs.Merge(new Dictionary<string, string> { { "a", "x" }, { "c", "3" } });
            Assert.Equal("a1b2c3", pairs.AsString());

            var files = new Dictionary<string, string>();
            files.AddToFileDictionary("data.xml");
            // The map key is the file under the application's start folder, the value the same
            // name under FileIO.PATH_STORE, and the store folder exists afterwards.
            Assert.Equal(FileIO.PATH_STORE + "data.xml", files[Application.StartupPath + "\\data.xml"]);
            Assert.True(Directory.Exists(FileIO.PATH_STORE));
        }

        [Fact]
        public void MissingKeysAndUnreadableValuesGiveTheDefault()
        {
            var d = new Dictionary<string, string> { { "text", "no number" }, { "empty", "" } };
            Assert.Equal("", d.GetValue("missing"));
            Assert.Equal("", d.GetValueByPartialKey("zz"));
            Assert.Equal(0, d.GetIntValue("text"));
            Assert.False(d.GetBoolValue("text"));
            Assert.Equal(DateTime.MinValue, d.GetDateTimeValue("text"));
            Assert.Equal(DateTime.MinValue, d.GetDateTimeValue("missing"));
            // A dictionary whose only value is empty counts as having no values.
            Assert.False(new Dictionary<string, string> { { "empty", "" } }.HasValues());
            Assert.Equal("", new Dictionary<string, string>().GetFirstValue());
            Assert.False(new Dictionary<string, string>().FromSplitString("a|1"));
        }
    }
}
