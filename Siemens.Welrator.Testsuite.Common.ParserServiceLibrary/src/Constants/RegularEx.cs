namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Constants
{
    public class RegularEx
    {
        /// <summary>
        /// Allowing [+][_ or not] - [ [0-9d] [_ or not] [0-9h] [_ or not] [0-9m] [_ or not] [0-9s] [_ or not] [0-9ms] ] beginning with + or -
        /// </summary>
        public const string TimeFormatRegEx = "^[+]?[-]?[_]?([0-9]+d)?(_?[0-9]+h)?(_?[0-9]+m)?(_?[0-9]+s)?" +
                                                  "(_?[0-9]+ms)?$";

        /// <summary>
        /// Allowing [+][_ or not] - [ [0-9d] [_ or not] [0-9h] [_ or not] [0-9m] [_ or not] [0-9s] [_ or not] [0-9ms] [_ or not] [0-9us] [_ or not] [0-9ns] ] beginning with + or -
        /// </summary>
        public const string LTimeFormatRegEx = "^[+]?[-]?[_]?([0-9]+d)?(_?[0-9]+h)?(_?[0-9]+m)?(_?[0-9]+s)?" +
                                                  "(_?[0-9]+ms)?(_?[0-9]+us)?(_?[0-9]+ns)?$";
        /// <summary>
        /// Bare hex digits only: the 16# prefix and underscores must be removed before matching.
        /// </summary>
        public const string HexFormatRegx = "^[0-9A-Fa-f]+$";

        /// <summary>
        /// A digit must follow any dot, so ".5" matches and "5." does not.
        /// </summary>
        public const string RealFormatRegx = "^[-+]?[0-9]*\\.?[0-9]+([eE][-+]?[0-9]+)?$";

        /// <summary>
        /// Bare 0 and 1 digits; a sign is rejected, so binary text never converts to a negative
        /// value.
        /// </summary>
        public const string BinaryFormatRegx = "^[01]+$";

        public const string PropertyFormatReg = "^(Version|Author|Comment|Scope)(:)(.*)$";
    }
}
