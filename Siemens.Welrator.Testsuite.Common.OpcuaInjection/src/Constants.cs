/*
 * Holds the fixed namespace URIs, XML file pattern, XPath query, edition strings and fallback node
 * attribute values shared by the injection code. The "OPCUA" prefix is the one the Generator XPath
 * query expects to be bound to a namespace.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection
{
    public class Constants
    {
        public const string NameSpacePrefix = "OPCUA";
        public const string WelratorNodeSetExtensionsNameSpace = "http://www.siemens.com/OPCUA/2017/WelratorNodeSetExtensions";
        public const string OpcuaTypesNameSpace = "http://opcfoundation.org/UA/2008/02/Types.xsd";
        public const string UANodeSetNameSpace = "http://opcfoundation.org/UA/2011/03/UANodeSet.xsd";
        public const string SupportedFilePattern = "*.xml";
        public const string OpcuaGeneratorXElement = "//OPCUA:Generator";
        public const string EditionAttributeName = "Edition";
        public const string WelratorServerOption = "STEP 7 Professional";
        public const string UserDefinedServerOption = "STEP 7 - Server Interface Generation";
        /// <summary>
        /// A value of 1 sets only bit 0, which GetAccessLevel reads as CurrentRead.
        /// </summary>
        internal const int DefaultValueForAccessLevel = 1;
        internal const string DefaultValueForArrayDimensions = "";
        internal const string DefaultValueForDataType = "Int";
        /// <summary>
        /// "-1" is one of the two ValueRank values that GetNodeTypeForDateAndTime treats as scalar.
        /// </summary>
        internal const string DefaultValueForValueRank = "-1";
    }
}
