/*
 * WPF validation rule accepting a boxed int from 0 through 30 inclusive; any other value,
 * including a string, returns an invalid result.
 */
using System.Globalization;
using System.Windows.Controls;

namespace UsbLibrary
{
    public class DelayStartDaysValidationRule : ValidationRule
    {
        public override ValidationResult
            Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // For example, 30 passes the range check below and 31 fails it.
                int? number = value as int?;
                if (number != null)
                {
                    if ((number >= 0) && (number <= 30))
                    {
                        return new ValidationResult(true, null);
                    }
                }
            }
            return new ValidationResult(false, "请输入0到30的整数数字！");
        }
    }
}
