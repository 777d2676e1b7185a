/*
 * WPF validation rule accepting a boxed int from 0 through 255 inclusive; any other value returns
 * an invalid result carrying the error text.
 */
using System.Globalization;
using System.Windows.Controls;

namespace UsbLibrary
{
    public class AlertPeriodValidationRule : ValidationRule
    {
        public override ValidationResult
            Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A string or any other non-int value casts to null and fails.
                int? number = value as int?;
                if (number != null)
                {
                    if ((number >= 0) && (number < 256))
                    {
                        return new ValidationResult(true, null);
                    }
                }
            }
            return new ValidationResult(false, "请输入0到255的整数数字！");
        }
    }
}
