/*
 * Validates a humidity limit for WPF binding: a boxed decimal from 0 to 100 passes only if its
 * text form has at most one fractional digit.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;

namespace ConfigurationSoftware
{
    public class HumidityLimitValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int max = 100;
            if (value != null)
            {
                decimal? number = value as decimal?;
                if ((number >= 0) && (number <= max))
                {
                    // A decimal keeps its scale in ToString, so 45.5 passes but 45.50 or 45.25
                    // fails the one-digit pattern.
                    if (IsDecimalLegal(number.ToString())) return new ValidationResult(true, null);
                }
            }
            return new ValidationResult(false, "请输0到100的之前的数字！");
        }

        private static bool IsDecimalLegal(string input)// 一位小数
        {
            string pattern = @"^[0-9]+(.[0-9]{1})?$";
            Regex regex = new Regex(pattern);
            return regex.IsMatch(input);
        }
    }
}
