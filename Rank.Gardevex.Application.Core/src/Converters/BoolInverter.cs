/*
 * Value converter that negates a bool for one-way bindings; ConvertBack throws, so two-way
 * bindings cannot use it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Converters
{
    public class BoolInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws when value is null or not a bool.
            return !(bool)value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
