/*
 * Turns a colour string such as "#FF0000" into a Brush for WPF bindings, one way only, since
 * ConvertBack throws.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Media.Effects;

namespace SystemMonitorII
{
    public class HexToBrushMujConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A non-string value fails the cast and an unparseable string fails in BrushConverter;
            // either falls back to a transparent brush.
            try
            {
                var converter = new BrushConverter();
                return (Brush)converter.ConvertFromString((string)value);
            }
            catch
            {
                return Brushes.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
