/*
 * String constants naming three additional property kinds: member type, data type and block type.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class AdditionalPropertyTypeConstants
    {
        public const string MemberType = "MemberType";
        public const string DataType = "DataType";
        public const string BlockType = "BlockType";
    }
}
