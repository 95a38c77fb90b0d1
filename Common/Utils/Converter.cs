using System;
using System.Globalization;

namespace Common.Utils
{
    public static class Converter
    {
        /// <summary>
        /// Converts a value read from a table or a form. Null, DBNull and values that do not
        /// convert give default(T); a nullable target takes its underlying type, and numbers
        /// convert to bool (flags are numbers in tables and bools in forms).
        /// </summary>
        public static T Convert<T>(object value)
        {
            if (value == null || value is DBNull)
            {
                return default(T);
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                return (T)System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
