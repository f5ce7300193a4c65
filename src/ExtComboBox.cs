/*
 * Adds and removes ComboBox items as plain strings and keeps the list free of duplicates: each add
 * first checks Contains, and removal does nothing when the text is absent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace ObdeVik
{
    public static class ExtComboBox
    {
        public static void AddItemsFromList(this ComboBox cb, List<string> l)
        {
            foreach (string s in l)
            {
                if (!cb.Items.Contains(s)) cb.Items.Add(s);
            }
        }

        public static void AddItem(this ComboBox cb, string itemText)
        {
            if (!cb.Items.Contains(itemText)) cb.Items.Add(itemText);
        }

        public static void DeleteItem(this ComboBox cb, string itemText)
        {
            if (cb.Items.Contains(itemText)) cb.Items.Remove(itemText);
        }

    }
}
