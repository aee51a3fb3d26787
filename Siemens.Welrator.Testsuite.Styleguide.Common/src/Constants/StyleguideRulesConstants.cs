/*
 * Identifiers of the five styleguide rule kinds as string constants, each value equal to its field
 * name.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class StyleguideRulesConstants
    {
        public const string NameLengthRule = "NameLengthRule";
        public const string MetaDataRule = "MetaDataRule";
        public const string CasingRule = "CasingRule";
        public const string NameContainsRule = "NameContainsRule";
        public const string PrefixSuffixRule = "PrefixSuffixRule";
    }

}
