/*
 * Validation rule that passes values whose text parses as a Guid.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace JALRINIX.UI.Validate
{
    public class IsGuidValidateRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Guid.TryParse accepts several layouts, such as 32 hex digits with or without
            // hyphens, or wrapped in braces.
            if (Guid.TryParse(value.ToString(), out Guid _))
            {
                return new ValidationResult(true, "Validate result");
            }
            return new ValidationResult(false, "Invalidate result");
        }
    }
}
