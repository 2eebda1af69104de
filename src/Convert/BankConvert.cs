/*
 * Multi-value converter that passes the bound values on together as one object array; only the
 * source-to-target direction is supported.
 */
using System;
using System.Windows.Data;

namespace medicine.Convert
{
    public class BankConvert : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Array.Clone makes a shallow copy: the array is new, but its elements are the same
            // objects the bindings supplied.
            return values.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
