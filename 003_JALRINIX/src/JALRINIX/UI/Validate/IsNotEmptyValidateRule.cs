/*
 * Validation rule that passes any value whose text has at least one character.
 */
using System.Globalization;
using System.Windows.Controls;

namespace JALRINIX.UI.Validate
{
    public class IsNotEmptyValidateRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Whitespace counts as content, so " " has length 1 and passes.
            if (value.ToString().Length!= 0)
            {
                return new ValidationResult(true, "Validate result");
            }
            return new ValidationResult(false, "Invalidate result");
        }
    }
}
