/*
 * WPF validation rule for a temperature limit. It accepts a boxed decimal within an inclusive
 * range picked by a static Fahrenheit flag, with no more than one decimal digit when formatted.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UsbLibrary
{
    public class TemperatureLimitValidationRule : ValidationRule
    {
        /// <summary>
        /// Shared by all instances of this rule and false by default, meaning Celsius.
        /// TemperatureLimitExternalValidationRule keeps its own flag, so each rule needs its own
        /// setFahrenheit call.
        /// </summary>
        static private bool isFahrenheit;

        public static void setFahrenheit(bool parameter)
        {
            isFahrenheit = parameter;
        }

        public override ValidationResult
            Validate(object value, CultureInfo cultureInfo)
        {
            // The Fahrenheit bounds match the Celsius ones: -30 × 1.8 + 32 = -22 and 70 × 1.8 + 32
            // = 158.
            const int TEMPERATURE_MIN_FAHRENHEIT = -22;
            const int TEMPERATURE_MAX_FAHRENHEIT = 158;

            const int TEMPERATURE_MIN_CELSIUS = -30;
            const int TEMPERATURE_MAX_CELSIUS = 70;

            if (value != null)
            {
                decimal? number = value as decimal?;
                if (isFahrenheit)
                {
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
                        // For example, -30 and 69.5 pass; 70.5 is out of range and 20.25 has two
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
