/*
 * Validates a bound delay value for WPF binding: it passes only as a boxed int from 0 to 255.
 */
using System.Windows.Controls;
using System.Globalization;

namespace ConfigurationSoftware
{
    public class DelayStartValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A value of any other type becomes null, and lifted comparisons with null are
                // false, so it fails.
                int? number = value as int?;
                if ((number >= 0) && (number < 256))
                {
                    return new ValidationResult(true, null);
                }
            }
            return new ValidationResult(false, "请输入0到255的整数数字！");
        }
    }
}
