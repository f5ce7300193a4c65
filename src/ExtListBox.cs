/*
 * ListBox helpers that add strings without duplicates, join all items, read the last line and
 * extend it in place.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObdeVik
{
    public static class ExtListBox
    {
        public static void AddItemsFromList(this ListBox lb, List<string> l, bool fileNamesOnly = false)
        {
            if (l != null)
                foreach (var s in l)
                {
                    // With fileNamesOnly, the duplicate check compares extracted names, so two
                    // paths with the same file name add only one item.
                    string a = fileNamesOnly ? FileIO.ExtractFileName(s) : s;
                    if (!lb.Items.Contains(a))
                        lb.Items.Add(a);
                }
        }
        public static string ItemsToString(this ListBox lb)
        {
            string res = "";
            // Items are joined with no separator, and the foreach casts each item to string.
            foreach (string item in lb.Items)
                res += item;
            return res;
        }
        public static string GetLastLine(this ListBox lb, bool notEmpty)
        {
            if (lb != null && lb.Items.Count > 0)
            {
                string s = lb.Items[lb.Items.Count - 1].ToString();
                if (notEmpty)
                {
                    // This goes back only one step: if the last two items are both empty, an empty
                    // string is returned.
                    if (string.IsNullOrEmpty(s) && lb.Items.Count > 1)
                        s = lb.Items[lb.Items.Count - 2].ToString();
                }
                return s;
            }
            return "";
        }
        public static void AppendToLastLine(this ListBox lb, string value)
        {
            if (lb != null)
            {
                if (lb.Items.Count > 0)
                    lb.Items[lb.Items.Count - 1] += value;
                else lb.Items.Add(value);
            }
        }
    }
}
