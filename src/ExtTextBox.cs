/*
 * Parses a TextBox's text as a double, giving 0 when parsing fails.
 */
using System.Windows.Forms;

namespace ObdeVik
{
    public static class ExtTextBox
    {
        public static double ToDouble(this TextBox tb)
        {
            double f = 0;
            double.TryParse(tb.Text, out f);
            return f;
        }
    }
}
