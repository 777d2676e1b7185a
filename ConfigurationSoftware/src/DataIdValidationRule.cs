/*
 * Validates an ID for WPF binding: only a string of exactly eight ASCII letters or digits passes,
 * and anything else, including null or a non-string, gets the error result.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ConfigurationSoftware
{
    public class DataIdValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string id = value as string;
                if (id != null && IsNumAndEnCh(id))
                {
                    return new ValidationResult(true, null);
                }
            }
            return new ValidationResult(false, "请输入英文或数字！");
        }

        private static bool IsNumAndEnCh(string input)  //注意输入的是纯数字或者字母
        {
            // Length is part of the rule, so "AB12cd34" passes and "AB12" fails.
            string pattern = @"^[A-Za-z0-9]{8}$";
            Regex regex = new Regex(pattern);
            return regex.IsMatch(input);
        }
    }
}
