/*
 * Integer bounds named for prefix, name length and metadata; the code that reads them decides
 * whether each bound is inclusive.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class MinMaxForRuleConstants
    {
        public const int MinforPrefix = 1;
        public const int MaxforPrefix = 128;
        public const int MinforNameLength = 2;
        public const int MaxforNameLength = 127;
        public const int MaxforMetadata = 125;
    }

}
