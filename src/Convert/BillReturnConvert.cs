/*
 * Turns a bill's isreturn flag into its display label: true gives "Hoàn trả" and false gives "Bán
 * hàng"; converting back throws.
 */
using System;
using System.Windows.Data;

namespace medicine.Convert
{
    public class BillReturnConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws for null or non-bool input, so the binding source must be a bool.
            bool r = (bool)value;
            if (r)
            {
                return "Hoàn trả";
            }
            else
                return "Bán hàng";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
