/*
 * WPF validation rule accepting a boxed int from 0 through 60 inclusive; any other value,
 * including a string, returns an invalid result.
 */
using System.Globalization;
using System.Windows.Controls;

namespace UsbLibrary
{
    public class NoteValidationRule : ValidationRule
    {
        public override ValidationResult
            Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // For example, 60 passes the range check below and 61 fails it.
                int? number = value as int?;
                if (number != null)
                {
                    if ((number >= 0) && (number <= 60))
                    {
                        return new ValidationResult(true, null);
                    }
                }
            }
            return new ValidationResult(false, "请输入0到60的整数数字！");
        }
    }
}
