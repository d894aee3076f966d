/*
 * Binding converter that negates a boolean value in one direction only; converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Vallavex.Mobile.Infrastructure.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only bool targets are accepted, so the check fails fast before the cast.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");

            // Unboxing throws when the value is null or not a bool.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
