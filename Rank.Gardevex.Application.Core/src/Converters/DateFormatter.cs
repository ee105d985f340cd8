/*
 * One-way converter that turns a nullable DateTime into text, using the binding's converter
 * parameter as the format string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Converters
{
    public class DateFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? date = (DateTime?)value;
            // A null date gives an empty string. The parameter must be non-null, and formatting
            // uses the current culture because the culture argument is ignored.
            return date.HasValue ? date.Value.ToString(parameter.ToString()) : string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
