/*
 * One-way converter that turns the string form of a bound value into a URI image source.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Converters
{
    public class ImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The Uri constructor throws for relative or malformed strings, so the value must
            // render as an absolute URI; a null value also throws.
            return new UriImageSource { Uri = new Uri(value.ToString()) };
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
