/*
 * WPF validation rule accepting a boxed decimal from 0 through 100 inclusive whose text form has
 * at most one digit after the separator.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UsbLibrary
{
    public class HumidityLimitValidationRule : ValidationRule
    {
        public override ValidationResult
            Validate(object value, CultureInfo cultureInfo)
        {
            const int HUMIDITY_MIN = 0;
            const int HUMIDITY_MAX = 100;

            if (value != null)
            {
                // Values that are not decimals, such as a string or a boxed int, cast to null and
                // fail.
                decimal? number = value as decimal?;
                if (number != null && (number >= HUMIDITY_MIN) && (number <= HUMIDITY_MAX))
                {
                    // Range alone is not enough: 45.5 passes, but 45.55 fails, and so does 45.50
                    // kept with its trailing zero, because it formats with two decimals.
                    if (IsDecimalLegal(number.ToString()))
                    {
                        return new ValidationResult(true, null);
                    }
                }
            }
            return new ValidationResult(false, "请输0到100的之前的数字！");
        }

        static bool IsDecimalLegal(string input)
        {
            //匹配小数点后一位小数
            Regex rg = new Regex("^[0-9]+(.[0-9]{1})?$");
            if (rg.IsMatch(input))
            {
                return true;
            }
            return false;
        }
    }
}
