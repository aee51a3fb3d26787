/*
 * Three casing style names as string constants, each value identical to its field name.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class CasingTypeConstants
    {
        public const string UpperCasing = "UpperCasing";
        public const string CamelCasing = "CamelCasing";
        public const string PascalCasing = "PascalCasing";
    }
}
