using System;
using System.Windows.Data;

namespace medicine.Convert
{
    class CashOrChargeConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Radio-button pattern: checked only when the bound value equals the parameter text.
            // Two null strings also compare equal.
            return (string)parameter == (string)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checking a button writes its parameter back to the source; unchecking it, which
            // follows when another button of the group is checked, writes nothing.
            return ((bool)value) ? parameter : Binding.DoNothing;
        }
    }
}
