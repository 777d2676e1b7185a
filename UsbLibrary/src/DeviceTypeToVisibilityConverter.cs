/*
 * Maps a device type to WPF visibility for the settings screen. The binding parameter picks which
 * of the three device types should be shown, and every other combination yields Hidden, which
 * keeps the element's layout space. The conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UsbLibrary
{
    [ValueConversion(typeof(DeviceType), typeof(Visibility))]
    public class DeviceTypeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// A shared static instance, so bindings can reuse one converter instead of creating new
        /// ones.
        /// </summary>
        public static DeviceTypeToVisibilityConverter Instance = new DeviceTypeToVisibilityConverter();
        /// <summary>設定画面で使うメソッド</summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter">
        /// 0=>T1XD 
        /// 1=>TH1XD 
        /// 2=>TP1XD　の表示
        /// </param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public Object Convert(Object value,
            Type targetType, Object parameter, CultureInfo culture)
        {
            // Unboxing requires a boxed DeviceType; a null or differently typed value throws here.
            DeviceType deviceType = (DeviceType)value;
            // The parameter is cast to String and compared as text. A null parameter throws, and
            // any string other than "0", "1" or "2" falls through to Hidden.
            if (((String)parameter).Equals("0"))
            {
                if (deviceType == DeviceType.T1XD_EMR00)
                {
                    return Visibility.Visible;
                }
            }
            else if (((String)parameter).Equals("1"))
            {
                if (deviceType == DeviceType.TH1XD_EMR00)
                {
                    return Visibility.Visible;
                }
            }
            else if (((String)parameter).Equals("2"))
            {
                if (deviceType == DeviceType.TP1XD_EMR00)
                {
                    return Visibility.Visible;
                }
            }
            // Hidden is returned for a type mismatch and also for an unrecognized parameter.
            return Visibility.Hidden;
        }

        public Object ConvertBack(Object value,
            Type targetType, Object parameter, CultureInfo culture)
        {
            // Binding back from visibility is not supported, so only one-way bindings can use this
            // converter.
            throw new NotSupportedException();
        }
    }
}
