/*
 * WPF validation rule for an external temperature limit. It accepts a boxed decimal inside an
 * inclusive range chosen by a static Celsius/Fahrenheit flag, with at most one decimal digit in
 * its text form.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UsbLibrary
{
    public class TemperatureLimitExternalValidationRule : ValidationRule
    {
        /// <summary>
        /// Static, so one setFahrenheit call switches every instance of this rule. It starts false,
        /// meaning Celsius, and is separate from the flag in TemperatureLimitValidationRule.
        /// </summary>
        static private bool isFahrenheit;

        public static void setFahrenheit(bool parameter)
        {
            isFahrenheit = parameter;
        }

        public override ValidationResult
            Validate(object value, CultureInfo cultureInfo)
        {
            // Limits are inclusive; the Celsius range converts as -80 × 1.8 + 32 = -112 °F and
            // 60 × 1.8 + 32 = 140 °F.
            const int TEMPERATURE_MIN_FAHRENHEIT = -112;
            const int TEMPERATURE_MAX_FAHRENHEIT = 140;

            const int TEMPERATURE_MIN_CELSIUS = -80;
            const int TEMPERATURE_MAX_CELSIUS = 60;

            if (value != null)
            {
                // A string or a boxed int casts to null and fails in both branches.
                decimal? number = value as decimal?;

                if (isFahrenheit)
                {
                    // In Fahrenheit, 140 passes and 140.5 fails.
                    if (number != null && (number >= TEMPERATURE_MIN_FAHRENHEIT) && (number <= TEMPERATURE_MAX_FAHRENHEIT))
                    {
                        if (IsDecimalLegal(number.ToString()))
                        {
                            return new ValidationResult(true, null);
                        }
                    }
                }
                else
                {
                    if (number != null && (number >= TEMPERATURE_MIN_CELSIUS) && (number <= TEMPERATURE_MAX_CELSIUS))
                    {
                        // For example, -80 and 59.5 pass; 60.5 is out of range and 12.25 has two
                        // decimals.
                        if (IsDecimalLegal(number.ToString()))
                        {
                            return new ValidationResult(true, null);
                        }
                    }
                }
            }
            return new ValidationResult(false, "Parameters error");
        }

        static bool IsDecimalLegal(string input)
        {
            //匹配小数点后一位小数 -2.5是合法的
            Regex rg = new Regex("^[\\-|0-9]+(.[0-9]{1})?$");
            if (rg.IsMatch(input))
            {
                return true;
            }
            return false;
        }
    }
}
