/*
 * Returns a random color drawn from every KnownColor value, system colors included, using one
 * shared Random instance for all calls.
 */
using System;
using System.Drawing;

namespace ObdeVik
{
    public static class ExtColor
    {
        private static readonly Random random = new Random();

        public static Color GetRandomColor()
        {
            var values = Enum.GetValues(typeof(KnownColor));
            var num = random.Next(0,values.Length);
            KnownColor color = (KnownColor)values.GetValue(num);
            return Color.FromKnownColor(color);
        }
    }
}
