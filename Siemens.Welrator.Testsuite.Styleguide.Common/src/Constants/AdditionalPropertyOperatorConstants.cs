/*
 * String constants naming the equality and inequality operators for additional properties.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class AdditionalPropertyOperatorConstants
    {
        public const string IsEqual = "IsEqual";
        public const string IsNotEqual = "IsNotEqual";
    }
}
