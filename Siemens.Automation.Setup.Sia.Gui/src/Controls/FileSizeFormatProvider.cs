/*
 * Turns a byte count into a scaled size string such as "1.5 GB" when the format starts with "fs",
 * and otherwise falls back to the argument's own formatting; GetFormat returns this object as the
 * ICustomFormatter, so composite formatting sends every placeholder through Format.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// Formats byte counts as "fs" plus decimals, e.g. {0:fs1} gives "1.5 GB"; other formats are
    /// left to the value itself.
    /// </summary>
    public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
    {
        private static readonly string[] s_Units = { "Bytes", "KB", "MB", "GB", "TB" };

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Strings and values that are not IConvertible skip size formatting even with "fs",
            // because they can't be turned into a double.
            if (format == null || !format.StartsWith("fs", StringComparison.Ordinal) || !(arg is IConvertible) || arg is string)
            {
                IFormattable formattable = arg as IFormattable;
                return formattable != null ? formattable.ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(arg, CultureInfo.CurrentCulture);
            }
            int decimals;
            // A bare "fs" or an unparsable suffix such as "fsx" gives zero decimals.
            if (!int.TryParse(format.Substring(2), out decimals))
            {
                decimals = 0;
            }
            double size = Convert.ToDouble(arg, CultureInfo.InvariantCulture);
            int unit = 0;
            // Divides by magnitude, so negatives scale too; for example 1610612736 is divided
            // three times to 1.5 and gives "GB", and values past TB stay in TB.
            while (Math.Abs(size) >= 1024 && unit < s_Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            // Plain bytes never get decimals, so 500 with fs2 gives "500 Bytes".
            return size.ToString("F" + (unit == 0 ? 0 : decimals), CultureInfo.CurrentCulture) + " " + s_Units[unit];
        }
    }
}
