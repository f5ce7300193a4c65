/*
 * Fills and manages a CheckedListBox's items from dictionaries and lists, with an option to keep
 * checks. When keepChecked is set, each filler first saves the checked item texts through
 * GetCheckedList. It then adds items and re-checks any whose text is in that saved list, so a
 * check survives a reload only for entries that come back with the same text. Dictionary values
 * are never shown; only the keys become items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace ObdeVik
{
    public static class ExtCheckedListBox
    {
        /// <summary>
        /// Only keys not already listed are added, and existing items stay, so repeated calls build
        /// up the list.
        /// </summary>
        public static void AppendFromDictionary(this CheckedListBox clb, Dictionary<string, string> dic, bool keepChecked)
        {
            List<string> lChecked = keepChecked ? clb.GetCheckedList() : new List<string>();

            if (dic == null || dic.Count == 0) return;

            foreach (string key in dic.Keys)
            {
                if (!clb.Items.Contains(key)) clb.Items.Add(key);
                // IndexOf finds the first item equal to key, and the Contains check above ensures
                // that item is present.
                if (lChecked.Contains(key)) clb.SetItemChecked(clb.Items.IndexOf(key), true);
            }
        }

        public static void FromDictionary(this CheckedListBox clb, Dictionary<string, string> dic, bool keepChecked)
        {
            List<string> lChecked = keepChecked ? clb.GetCheckedList() : new List<string>();

            clb.Items.Clear();
            if (dic == null || dic.Count == 0) return;

            foreach (string key in dic.Keys)
            {
                clb.Items.Add(key);
                if (lChecked.Contains(key)) clb.SetItemChecked(clb.Items.IndexOf(key), true);
            }
        }

        /// <summary>
        /// Items are compared by their ToString text, so lexcept holds display texts; a null
        /// lexcept returns every checked item.
        /// </summary>
        public static List<string> GetCheckedList(this CheckedListBox clb, List<string> lexcept = null)
        {
            List<String> lNames = new List<String>();
            foreach (var item in clb.CheckedItems)
            {
                if (lexcept == null) lNames.Add(item.ToString());
                else if(!lexcept.Contains(item.ToString())) lNames.Add(item.ToString());
            }
            return lNames;
        }

        public static void FromDictionary(this CheckedListBox clb, Dictionary<int, Dictionary<string, string>> dic, bool keepChecked)
        {
            List<string> lChecked = keepChecked ? clb.GetCheckedList() : new List<string>();

            clb.Items.Clear();
            if (dic == null || dic.Count == 0) return;

            // Only the first inner dictionary's keys become items, taken in the outer dictionary's
            // enumeration order; the other inner dictionaries are ignored.
            Dictionary<string, string> dicValues = dic.Values.FirstOrDefault();

            foreach (string key in dicValues.Keys)
            {
                clb.Items.Add(key);
                if (lChecked.Contains(key)) clb.SetItemChecked(clb.Items.IndexOf(key), true);
            }
        }

        public static void FromList(this CheckedListBox clb, List<string> l, bool keepChecked)
        {
            List<string> lChecked = keepChecked ? clb.GetCheckedList() : new List<string>();

            clb.Items.Clear();
            if (l == null || l.Count == 0) return;

            foreach (string s in l)
            {
                clb.Items.Add(s);
                if (lChecked.Contains(s)) clb.SetItemChecked(clb.Items.IndexOf(s), true);
            }
        }

        public static void SetAllItemsChecked(this CheckedListBox clb, bool checkState)
        {
            for (int i = 0; i < clb.Items.Count; i++)
            {
                clb.SetItemChecked(i, checkState);
            }
        }
    }
}
