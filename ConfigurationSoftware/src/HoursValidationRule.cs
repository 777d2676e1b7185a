/*
 * Validates a bound hours value for WPF binding: only a boxed int from 0 to 10 inclusive passes.
 */
using System.Windows.Controls;
using System.Globalization;

namespace ConfigurationSoftware
{
    public class HoursValidationRule:ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value!=null)
            {
                // A value of any other type becomes null, and null fails both comparisons.
                int? number = value as int?;
                if ((number >= 0) && (number <= 10))
                {
                    return new ValidationResult(true, null);
                }
            } 
            return new ValidationResult(false, "请输入0到10的整数数字！");
        }
    }
}
