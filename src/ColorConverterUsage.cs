/*
 * Chooses the progress-bar brush for a usage value: above Nastaveni.KritickaHranice it returns the
 * critical color, otherwise the normal one, and the binding works one way only.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace SystemMonitorII
{
    public class ColorConverterUsage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, and a value equal to the threshold still gets the
            // normal color.
            if ((double)value > Nastaveni.KritickaHranice)
            {
                return Nastaveni.BarvaProgressbaruCritical;
            }
            else
            {
                return Nastaveni.BarvaProgressbaruNormal;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
