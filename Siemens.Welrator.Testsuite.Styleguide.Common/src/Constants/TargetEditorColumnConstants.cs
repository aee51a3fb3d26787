/*
 * Holds the string constant for a target editor column called Name.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class TargetEditorColumnConstants
    {
        public const string Name = "Name";
    }
}
