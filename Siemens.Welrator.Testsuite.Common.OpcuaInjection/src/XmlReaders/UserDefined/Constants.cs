/*
 * Holds shared string constants for the user-defined reader namespace: XML element and attribute
 * names for references, plus one fixed server node id.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.UserDefined
{
    internal class Constants
    {
        internal const string ServerNodeId = "ns=2;i=1";

        internal const string Reference = "Reference";

        internal const string ReferenceType = "ReferenceType";

        internal const string Organizes = "Organizes";

        internal const string HasComponent = "HasComponent";

        internal const string IsForward = "IsForward";

        internal const string References = "References";

        /// <summary>
        /// The protected constructor prevents direct instances.
        /// </summary>
        protected Constants()
        {
        }
    }
}
