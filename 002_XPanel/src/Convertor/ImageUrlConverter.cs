/*
 * Builds an image address by joining the configured base URL, "/resource/" and the bound value's
 * text, so "a.png" gives baseUrl + "/resource/a.png". Null passes through, and ConvertBack returns
 * its input unchanged.
 */
using System;
using System.Globalization;

using System.Windows.Data;

using XPanel.Properties;

namespace XPanel.Convertor
{
    public class ImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {

                return Settings.Default.baseUrl + "/resource/" + value.ToString();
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
