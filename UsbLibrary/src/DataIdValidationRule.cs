/*
 * WPF validation rule accepting only a string of exactly eight ASCII letters or digits;
 * non-strings and null fail.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace UsbLibrary
{
    public class DataIdValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                string str = value as string;
                if (str != null)
                {
                    if (IsNumAndEnCh(str))
                    {
                        return new ValidationResult(true, null);
                    }
                }
            }
            return new ValidationResult(false, "请输入英文或数字！");
        }

        static bool IsNumAndEnCh(string input)
        {
            // The anchors force the whole input to match: "AB12cd34" passes, while seven
            // characters, nine characters or a space fails.
            Regex rg = new Regex("^[A-Za-z0-9]{8}$");
            return rg.IsMatch(input);
        }
    }
}
