/*
 * One-way WPF value converters that map a bool or a null check to a Visibility, or a bool to a
 * brush; each ConvertBack throws, so bindings using them cannot write back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ControlCenterInterfaces
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True gives Visible. False gives Collapsed when parameter converts to true and Hidden
            // otherwise, including when there is no parameter, since Convert.ToBoolean(null) is
            // false. A non-bool value fails the cast.
            if ((bool) value)
                return Visibility.Visible;
            if (System.Convert.ToBoolean(parameter))
                return Visibility.Collapsed;
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NullInvisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An absent or empty parameter counts as "false", so a null value is Hidden unless the
            // parameter says true, in which case it is Collapsed.
            if (string.IsNullOrEmpty(parameter?.ToString()))
                parameter = "false";
            if (value == null && System.Convert.ToBoolean(parameter.ToString()))
                return Visibility.Collapsed;
            if (value == null)
                return Visibility.Hidden;
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class BoolTransparencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True returns the ConverterParameter unchanged, so the brush to show is passed as the
            // parameter.
            if (!(bool)value)
                return Brushes.Transparent;
            return parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
