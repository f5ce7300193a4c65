using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ObdeVik
{
    public static class FileIO
    {
        /// <summary>
        /// The user's data folder of the running program, ending in a path separator.
        /// </summary>
        public static readonly string PATH_STORE = Application.UserAppDataPath + Path.DirectorySeparatorChar;

        /// <summary>
        /// The file name with its extension; both '\' and '/' end a folder.
        /// </summary>
        public static string ExtractFileName(string path)
        {
            return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// The extension without its dot, e.g. "csv"; "" when the file name has none.
        /// </summary>
        public static string ExtractExtension(string path)
        {
            string fileName = ExtractFileName(path);
            int idx = fileName.LastIndexOf('.');
            return idx < 0 ? "" : fileName.Substring(idx + 1);
        }

        public static byte[] Read(string path)
        {
            return File.ReadAllBytes(path);
        }

        public static string ReadAsString1252(string path)
        {
            return Read(path).AsString1252();
        }

        public static List<string> ReadLines(string path)
        {
            return File.ReadAllLines(path).ToList();
        }

        /// <summary>
        /// Writes the bytes to a new file with the given extension in the temporary folder and
        /// returns its path.
        /// </summary>
        public static string WriteTemp(byte[] content, string ext)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + "." + ext);
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// Asks for a file of type ext and writes the bytes to it; Cancel writes nothing.
        /// </summary>
        public static void SaveFile(byte[] content, string ext, string title)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = title;
            sfd.Filter = ext + " (*." + ext + ")|*." + ext;
            sfd.DefaultExt = ext;
            if (sfd.ShowDialog() == DialogResult.OK)
                File.WriteAllBytes(sfd.FileName, content);
        }
    }
}
