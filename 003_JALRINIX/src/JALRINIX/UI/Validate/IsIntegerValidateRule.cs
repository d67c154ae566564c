/*
 * Validation rule that passes values whose text parses as a 32-bit integer.
 */
using System.Globalization;
using System.Windows.Controls;

namespace JALRINIX.UI.Validate
{
    public class IsIntegerValidateRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Parses with the current culture, not the cultureInfo argument. "12.0" fails, and so
            // does a value beyond Int32's range such as "3000000000".
            if (int.TryParse(value.ToString(), out int _))
            {
                return new ValidationResult(true, "Validate result");
            }
            return new ValidationResult(false, "Invalidate result");
        }
    }
}
