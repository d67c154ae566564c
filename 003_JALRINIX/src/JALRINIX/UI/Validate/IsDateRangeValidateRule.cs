/*
 * Checks a bound value against an inclusive MinDate–MaxDate range. It accepts either a DateTime or
 * a string that parses under the culture the binding supplies. Null values, unparseable strings
 * and other types each fail with their own message. The defaults are DateTime.MinValue and
 * DateTime.MaxValue, so a bound that is never set never fails.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace JALRINIX.UI.Validate
{
    /// <summary>
    /// 日期范围验证规则，验证输入的日期是否在指定范围内
    /// </summary>
    public class IsDateRangeValidateRule : ValidationRule
    {
        /// <summary>
        /// 最小日期
        /// </summary>
        public DateTime MinDate { get; set; } = DateTime.MinValue;

        /// <summary>
        /// 最大日期
        /// </summary>
        public DateTime MaxDate { get; set; } = DateTime.MaxValue;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            DateTime date;

            // An empty string is not null. It goes on to TryParse and fails there as an invalid
            // format.
            if (value == null)
            {
                return new ValidationResult(false, "日期不能为空");
            }

            // 处理 DateTime 类型
            if (value is DateTime dateValue)
            {
                date = dateValue;
            }
            // 处理字符串类型
            else if (value is string dateString)
            {
                // Parsing uses the binding's culture, so the same numeric date string can read as
                // different days under cultures that order day and month differently.
                if (!DateTime.TryParse(dateString, cultureInfo, DateTimeStyles.None, out date))
                {
                    return new ValidationResult(false, "无效的日期格式");
                }
            }
            else
            {
                return new ValidationResult(false, "无效的日期类型");
            }

            // 验证日期范围
            if (date < MinDate)
            {
                // The bounds are inclusive, so a date equal to a bound passes. The message shows
                // only the day, so a time later than MaxDate on the same day fails with a message
                // naming that same day.
                return new ValidationResult(false, $"日期不能早于 {MinDate:yyyy-MM-dd}");
            }

            if (date > MaxDate)
            {
                return new ValidationResult(false, $"日期不能晚于 {MaxDate:yyyy-MM-dd}");
            }

            return ValidationResult.ValidResult;
        }
    }
}
