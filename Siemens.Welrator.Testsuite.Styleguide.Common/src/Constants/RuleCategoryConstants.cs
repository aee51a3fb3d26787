/*
 * The two rule category names, error and warning, as string constants.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class RuleCategoryConstants
    {
        public const string Error = "Error";
        public const string Warning = "Warning";
    }
}
