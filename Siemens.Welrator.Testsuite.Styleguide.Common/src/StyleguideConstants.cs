/*
 * Holds two shared values: a ruleset name delimiter and an additional-property count.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common
{
    public class StyleguideConstants
    {
        public const string Default_Ruleset_Delimiter = "_";
        public const int AllowedAdditionalPropertyCount = 1;
    }
}
