namespace PlcSim.UI.Common
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// ValueConverter that can be used in a binding statement, that will convert the
    /// value of the item's depth into an instance of <see cref="System.Windows.Thickness"/> .
    /// </summary>
    public class PnvChildIndentConverter : IValueConverter
    {
        private static readonly TreeViewItemDepthConverter DepthConverter = new TreeViewItemDepthConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object depth = DepthConverter.Convert(value, typeof(int), null, culture);
            if (depth == null)
            {
                depth = 0;
            }

            // ConverterParameter must be a string, and a missing one means no indent. It is parsed
            // with the thread's culture, not the culture argument. Depth 2 with "19" gives a left
            // margin of 38.
            double indent = double.Parse((string)parameter ?? "0");
            return new System.Windows.Thickness((int)depth * indent, 0d, 0d, 0d);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
