/*
 * Formats a DateTime as the phrase "ngày D tháng M năm Y", with no zero padding: day 7 and month 9
 * appear as "ngày 7 tháng 9".
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace medicine.Convert
{
    class DateConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws for null or for any value that is not a DateTime.
            DateTime d = (DateTime)value;
            return string.Format("ngày {0} tháng {1} năm {2}", d.Day, d.Month, d.Year);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
