/*
 * Turns a bound value into the text shown for a colour name. Any value whose text contains a dot
 * or a comma becomes "Other", and every other value, including null, passes through unchanged in
 * both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace XPanel.Convertor
{
    public class ColorNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // For example "Red" is returned as is, while "255,0,0" or "0.5" yields "Other".
                if (value.ToString().Contains(".") || value.ToString().Contains(","))
                {
                    return "Other";
                }
                return value;
            }
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
