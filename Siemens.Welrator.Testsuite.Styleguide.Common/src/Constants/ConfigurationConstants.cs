/*
 * Holds the configuration key for rule types, whose value is the shorter "Type".
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class ConfigurationConstants
    {
        public const string RuleTypes = "Type";
    }
}
