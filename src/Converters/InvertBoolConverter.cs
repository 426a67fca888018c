/*
 * Negates a bound bool in both directions; null or any value that is not a bool counts as false
 * and so converts to true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace HoraDoEnem.Converters
{
    public class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool valor && valor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool valor && valor);
        }
    }
}
