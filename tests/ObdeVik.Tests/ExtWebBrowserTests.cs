/*
 * Checks that SecureNavigate shows a file through a new temporary copy with unchanged content. The
 * copy keeps the csv extension when csv is in the allowed list or no list is given. Otherwise it
 * is written as a txt file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// Mono's WebBrowser has no engine, so only the temporary copy is seen, and ToCSVString,
    /// which reads the browser's Url, cannot run.
    /// </summary>
    public class ExtWebBrowserTests
    {
        /// <summary>
        /// Compares the temp folder's files of one extension before and after the call, so only
        /// files that appeared during the call are returned.
        /// </summary>
        private static string[] NavigateAndFindCopy(string path, List<string> secure, string ext)
        {
            var before = Directory.GetFiles(Path.GetTempPath(), "*." + ext);
            new WebBrowser().SecureNavigate(path, secure);
            return Directory.GetFiles(Path.GetTempPath(), "*." + ext).Except(before).ToArray();
        }

        [Fact]
        public void ShowsATemporaryCopyKeepingOnlyAllowedExtensions()
        {
            string dir = Path.Combine(Path.GetTempPath(), "obdevik-wb");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "data.csv");
            File.WriteAllText(path, "a;b\r\n");

            foreach (var secure in new[] { new List<string> { "csv" }, null })
            {
                var copy = NavigateAndFindCopy(path, secure, "csv");
                Assert.Single(copy);
                Assert.Equal("a;b\r\n", File.ReadAllText(copy[0]));
            }
            var txt = NavigateAndFindCopy(path, new List<string> { "xml" }, "txt");
            Assert.Single(txt);
            Assert.Equal("a;b\r\n", File.ReadAllText(txt[0]));
        }
    }
}
