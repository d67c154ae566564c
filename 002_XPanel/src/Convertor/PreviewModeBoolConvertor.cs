/*
 * Binds a GH_PreviewMode to a single option control. Convert gives true only when the bound mode
 * equals the mode passed as the converter parameter.
 */
using System;
using System.Windows.Data;

using Grasshopper.Kernel;

namespace XPanel.Convertor
{
    public class PreviewModeBoolConvertor: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is GH_PreviewMode mode && value is GH_PreviewMode mode2)
            {
                return mode2 == mode;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            // When the control is checked, the parameter's text is parsed as a member of
            // targetType. When it is unchecked, null is returned. The value must be a bool.
            var newValue = (bool)value;
            var val = parameter.ToString();
            if (newValue)
                return Enum.Parse(targetType, val);
            else
                return null;
        }
    }
}
