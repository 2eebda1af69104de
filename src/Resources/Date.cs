using System;
using System.Globalization;

namespace medicine.Resources
{
    public static class Date
    {
        /// <summary>
        /// Joins a "dd/MM/yyyy" date and a "HH:mm" time; false when they don't parse.
        /// </summary>
        public static bool tryConvertDatetime(string date, out DateTime d, string time)
        {
            return DateTime.TryParseExact(date + " " + time, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }
    }
}
