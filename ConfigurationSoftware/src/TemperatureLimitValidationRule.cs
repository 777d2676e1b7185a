/*
 * Validates a temperature limit for WPF binding: a boxed decimal passes if it lies in the range
 * for the current unit, -29 to 69 in Celsius, and its text has at most one fractional digit. Its
 * static Fahrenheit flag is separate from the external rule's, so each class needs its own
 * setFahrenheit call.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Media.Animation;

namespace ConfigurationSoftware
{
    public class TemperatureLimitValidationRule : ValidationRule
    {
        private static bool isFahrenheit = false;
        public static void setFahrenheit(bool parameter)
        {
            isFahrenheit = parameter;
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int min = -29;
            int max = 69;

            if (value!=null)
            {
                decimal? number = value as decimal?;
                if (isFahrenheit)
                {
                    // These bounds are the Celsius ones converted: -29 × 1.8 + 32 = -20.2 and 69 ×
                    // 1.8 + 32 = 156.2.
                    if ((number >= -20.2M) && (number <= 156.2M))
                    {
                        if (IsDecimalLegal(number.ToString())) return new ValidationResult(true, null);
                    }
                }
                else if ((number >= min) && (number <= max))
                {
                    if (IsDecimalLegal(number.ToString())) return new ValidationResult(true, null);
                }
            }
            return new ValidationResult(false, "Parameters error");
        }

        private static bool IsDecimalLegal(string input)// 一位小数
        {
            string pattern = @"^[\-|0-9]+(.[0-9]{1})?$";
            Regex regex = new Regex(pattern);
            return regex.IsMatch(input);
        }
    }
}
