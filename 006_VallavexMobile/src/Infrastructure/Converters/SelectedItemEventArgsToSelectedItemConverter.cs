/*
 * Binding converter that unwraps a list's selection-changed event arguments into the selected item
 * itself, in one direction only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

using Vallavex.Mobile.Models;

namespace Vallavex.Mobile.Infrastructure.Converters
{
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The 'as' cast yields null for any other argument type, and the next line then
            // throws.
            var e = value as SelectedItemChangedEventArgs;
            return e.SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
