/*
 * Validation rule that passes an empty value or one matching a simple address pattern. Null and
 * every other value fail.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace JALRINIX.UI.Validate
{
    public class IsEmailValidateRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, "Invalidate result");
            }

            string emailRegex = @"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$";

            // Empty text passes, so this rule alone doesn't make a field required. Requiring input
            // needs a rule such as IsNotEmptyValidateRule.
            if (Regex.IsMatch(value.ToString(), emailRegex, RegexOptions.IgnoreCase) || (value.ToString()) == "")
            {
                return new ValidationResult(true, "Validate result");
            }

            return new ValidationResult(false, "Invalidate result");
        }
    }
}
