/*
 * WPF binding converter that turns the bound value into a double and subtracts the MinusNumber
 * field, which is zero unless set. Converting back is not supported and throws.
 */
namespace XPanel.Convertor {

    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class NumberMinusConverter : IValueConverter {
        public double MinusNumber;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return System.Convert.ToDouble(value) - MinusNumber;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
