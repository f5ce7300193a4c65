/*
 * Checks whether every string of one list is also in another; an empty first list counts as
 * contained.
 */
using System.Collections.Generic;

namespace ObdeVik
{
    public static class ExtList
    {
        public static bool IsPartOf(this List<string> lpart, List<string> l)
        {
            bool r = true;
            foreach (string s in lpart)
                if (!l.Contains(s))
                    r = false;
            return r;
        }
    }
}
