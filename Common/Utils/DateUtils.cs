using System;
using System.Globalization;

namespace Common.Utils
{
    public static class DateUtils
    {
        /// <summary>
        /// The date in the text, or null when the text is empty or not in the format.
        /// </summary>
        public static DateTime? GetTime(string text, string format)
        {
            DateTime time;
            if (DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
            return null;
        }
    }
}
