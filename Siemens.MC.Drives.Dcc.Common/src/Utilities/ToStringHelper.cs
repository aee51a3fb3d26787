/*
 * Turns null, or an object whose ToString returns an empty string, into the text null, and
 * otherwise returns the ToString result.
 */
namespace Siemens.MC.Drives.Dcc.Common.Utilities
{
    public static class ToStringHelper
    {
        public static string ToStringOrNull(this object value)
        {
            if (value is null || value.ToString() == string.Empty)
            {
                return "null";
            }
            return value.ToString();
        }
    }
}
