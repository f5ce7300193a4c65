/*
 * WebBrowser helpers that read the file currently shown, or display a file through a temporary
 * copy. The copy keeps its extension only when that extension is in an allowed list; otherwise it
 * is shown as plain text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace ObdeVik
{
    public static class ExtWebBrowser
    {
        /// <summary>
        /// Lädt File als reiner ANSI-String aus der Datei, deren Adresse der WebBrowser anzeigt
        /// </summary>
        /// <param name="wb">die adressierte webBrowser1</param>
        public static string ToCSVString(this WebBrowser wb)
        {
            return FileIO.ReadAsString1252(wb.Url.ToString().Replace("file:///", ""));
        }
        public static void SecureNavigate(this WebBrowser wb, string path, List<string> lSecureExtensions)
        {
            // Only access errors are reported to the user; every other exception is swallowed by
            // the outer catch.
            try
            {
                //stop and close forcely
                if (wb.DocumentStream != null)
                    wb.DocumentStream.Close();
                // Closing the stream and navigating to an empty address release the current
                // document; DoEvents and the short sleep give the control time to process this
                // before the next navigation.
                wb.Navigate("");
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);

                string ext = FileIO.ExtractExtension(path);
                // A null list allows every extension; otherwise the match must be exact and
                // case-sensitive, and any other file is copied with a "txt" extension so the
                // browser shows it as text.
                if (lSecureExtensions == null || lSecureExtensions.Contains(ext))
                {
                    string filename = path.Replace("/", "\\");
                    try
                    {
                        var outbuffer = FileIO.Read(filename);
                        var tmppath = FileIO.WriteTemp(outbuffer, ext);
                        // Passing false keeps the navigation in this control rather than opening a
                        // new window.
                        wb.Navigate(tmppath, false);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        MessageBox.Show(e.Message, "WebBrowser - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    ext = "txt";
                    string filename = path.Replace("/", "\\");
                    try
                    {
                        var outbuffer = FileIO.Read(filename);
                        var tmppath = FileIO.WriteTemp(outbuffer, ext);
                        wb.Navigate(tmppath, false);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        MessageBox.Show(e.Message, "WebBrowser - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch { }
        }
    } 
}
