/*
 * Validates a bound note value for WPF binding: only a boxed int from 0 to 60 inclusive passes.
 */
using System.Windows.Controls;
using System.Globalization;

namespace ConfigurationSoftware
{
    public class NoteValidationRule:ValidationRule 
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // A value of any other type becomes null and fails both comparisons, giving the
                // error result.
                int? number = value as int?;
                if ((number >= 0) && (number <= 60))
                {
                    return new ValidationResult(true, null);
                }
            }
            return new ValidationResult(false, "请输入0到60的整数数字！");
        }
    }
}
