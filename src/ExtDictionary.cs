/*
 * Helpers for string-to-string dictionaries used as loose key/value stores. Lookups return an
 * empty string, 0, false or DateTime.MinValue for a missing key instead of throwing. Other helpers
 * build, merge, flatten or test a dictionary.
 */
using System.Collections.Generic;
using System.Text;

namespace ObdeVik
{
    public static class ExtDictionary
    {
        public static string GetFirstValue(this Dictionary<string, string> dic)
        {
            string res = "";
            if (dic.Count > 0)
                foreach (var key in dic.Keys)
                {
                    res = dic[key];
                    break;
                }
            return res;
        }
        public static string GetValue(this Dictionary<string, string> dic, string key)
        {
            return dic.ContainsKey(key) ? dic[key] : "";
        }
        public static string GetValueByPartialKey(this Dictionary<string, string> dic, string partialKey)
        {
            // This is a case-sensitive substring match, and the first matching key in enumeration
            // order wins.
            foreach (string k in dic.Keys)
                if (k.Contains(partialKey))
                    return dic[k];
            return "";
        }
        public static int GetIntValue(this Dictionary<string, string> dic, string key)
        {
            int res = 0;
            if (dic.ContainsKey(key))
            {
                var input = dic[key];
                // The first space-separated token that parses as an int is used, so "speed 42 km"
                // gives 42. If no token parses, res is 0 from the last failed TryParse.
                var sa = input.Split(' ');
                foreach (var si in sa)
                    if (int.TryParse(si, out res)) break;
            }
            return res;
        }
        public static bool GetBoolValue(this Dictionary<string, string> dic, string key)
        {
            bool res = false;
            if (dic.ContainsKey(key))
            {
                var input = dic[key];
                // Only "true" or "false" in any case parses; anything else leaves false.
                bool.TryParse(input, out res);
            }
            return res;
        }
        public static System.DateTime GetDateTimeValue(this Dictionary<string, string> dic, string key)
        {
            System.DateTime res = System.DateTime.MinValue;
            if (dic.ContainsKey(key))
            {
                var input = dic[key];
                long l = 0L;
                if (long.TryParse(input, out l))
                {
                    // The text is read as a Windows file time and converted to local time.
                    res = System.DateTime.FromFileTime(l);
                }
            }
            return res;
        }
        public static string AsString(this Dictionary<string, string> dic)
        {
            var sb = new StringBuilder();
            // Keys and values are joined with no separator, so a→1 and b→2 give "a1b2".
            foreach (var s in dic.Keys)
            {
                sb.Append(s);
                sb.Append(dic[s]);
            }
            return sb.ToString();
        }
        public static bool HasValues(this Dictionary<string, string> dic)
        {
            if (dic.Count == 0) return false;
            bool res = false;
            foreach (var key in dic.Keys)
                if (!string.IsNullOrEmpty(dic[key]))
                {
                    res = true; break;
                }
            return res;
        }
        public static bool FromSplitString(this Dictionary<string, string> dic, string input, char separatorKeyPair = ';', char separatorKeyValue = '|')
        {
            // With the default separators, "a|1;b|2" adds a→1 and b→2. A pair without exactly one
            // '|' is skipped, and a duplicate key makes Add throw.
            var keyPairs = input.Split(separatorKeyPair);
            foreach (string pair in keyPairs)
            {
                var keyValue = pair.Split(separatorKeyValue);
                if (keyValue.Length == 2)
                    dic.Add(keyValue[0], keyValue[1]);
            }
            // The result only says whether the input had more than one ';' segment, not whether
            // any pair was added.
            return keyPairs.Length > 1;
        }
        public static void AddToFileDictionary(this Dictionary<string, string> dic, string fileName)
        {
            dic.Add(System.Windows.Forms.Application.StartupPath + "\\" + fileName, FileIO.PATH_STORE + fileName);
        }
        public static void Merge(this Dictionary<string, string> dic, Dictionary<string, string> dic2)
        {
            foreach (var k in dic2.Keys)
            {
                // Existing keys keep their values; only keys missing from dic are copied from
                // dic2.
                if (!dic.ContainsKey(k))
                    dic.Add(k, dic2[k]);
            }
        }

        public static void SetValue(this Dictionary<string, string> dic, string key, string value)
        {
            if (!dic.ContainsKey(key))
                dic.Add(key, value);
            else
                dic[key] = value;
        }
    }
}
