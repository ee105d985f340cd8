/*
 * A one-way binding converter that shows string values in upper case.
 */
using System;

namespace Rank.Gardevex.Application.Core.Converters
{ 
    public class Capitalizer : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var str = value as string;
            // Values that are not strings, including null, become null. ToUpper uses the current
            // culture, not the culture argument.
            return str != null ? str.ToUpper() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported, so two-way bindings using this converter fail when
            // they write back.
            throw new NotSupportedException();
        }
    }
}
