/*
 * Formats DateTime values as text: a culture-dependent long time with milliseconds appended for
 * logs, and ISO-8601-style stamps in the invariant culture.
 */
using System.Globalization;

namespace ObdeVik
{
    public static class ExtDateTime
    {
        public static string AsLogTime(this System.DateTime dt, string formatMilisek = ":000 ")
        {
            return dt.ToLongTimeString() + dt.Millisecond.ToString(formatMilisek);
        }
        public static string AsIsoDate(this System.DateTime dt)
        {
            return dt.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
        public static string AsUTCDate(this System.DateTime dt)
        {
            // The Z is appended as literal text, and the value is not converted to UTC.
            return dt.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }
    }
}
