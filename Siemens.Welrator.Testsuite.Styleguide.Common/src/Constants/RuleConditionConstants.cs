/*
 * String names of rule conditions; most values equal their field names, but DoesNotContain does
 * not.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class RuleConditionConstants
    {
        public const string GreaterThan = "GreaterThan";
        public const string LessThan = "LessThan";
        /// <summary>
        /// The value differs from the field name, so text compared against it must read
        /// "NotContains", not "DoesNotContain".
        /// </summary>
        public const string DoesNotContain = "NotContains";
        public const string Contains = "Contains";
        public const string Exist = "Exist";
        public const string NotExist = "NotExist";
        public const string IsSet = "IsSet";
        public const string IsNotSet = "IsNotSet";
        public const string IsEqual = "IsEqual";
        public const string IsNotEqual = "IsNotEqual";
    }
}
