/*
 * Validates an external temperature limit for WPF binding: a boxed decimal passes if it lies in
 * the range for the current unit, -80 to 60 in Celsius, and its text has at most one fractional
 * digit. The unit flag is static, so setFahrenheit changes it for every instance of this rule
 * class.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;

namespace ConfigurationSoftware
{
    public class TemperatureLimitExternalValidationRule : ValidationRule
    {
        private static bool isFahrenheit = false;
        public static void setFahrenheit(bool parameter)
        {
            isFahrenheit = parameter;
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int min = -80;
            int max = 60;
            if (value != null)
            {
                decimal? number = value as decimal?;
                if (isFahrenheit)
                {
                    // Fahrenheit range is -112 to 140 inclusive, bounds included.
                    if ((number >= -112) && (number <= 140))
                    {
                        // The -112 and 140 bounds are the Celsius ones converted: -80 × 9/5 + 32 =
                        // -112 and 60 × 9/5 + 32 = 140.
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
            // The integer part may carry the minus sign, so -12.5 passes and -12.55 fails.
            string pattern = @"^[\-|0-9]+(.[0-9]{1})?$";
            Regex regex = new Regex(pattern);
            return regex.IsMatch(input);
        }
    }
}
