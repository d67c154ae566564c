/*
 * Validation rule that passes values whose text parses as a double.
 */
using System.Globalization;
using System.Windows.Controls;

namespace JALRINIX.UI.Validate
{
    public class IsNumberValidateRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Parses with the current culture, not the cultureInfo argument. Exponent and sign
            // forms such as "1e3" and "-2.5" pass.
            if (double.TryParse(value.ToString(), out double _))
            {
                return new ValidationResult(true, "Validate result");
            }
            return new ValidationResult(false, "Invalidate result");
        }
    }
}
