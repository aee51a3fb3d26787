/*
 * Element and attribute names, special type names and reference type ids that the XML readers
 * compare against node set content; the reader.Name comparisons against them are exact and
 * case-sensitive.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders
{
    internal class OpcuaXmlConstants
    {
        /// <summary>
        /// The protected constructor stops instances from being created outside this class and its
        /// subclasses, since members are used as constants.
        /// </summary>
        protected OpcuaXmlConstants()
        {
        }

        internal const string UaVariable = "UAVariable";
        internal const string UaObject = "UAObject";
        internal const string UaDataType = "UADataType";
        internal const string Definition = "Definition";
        internal const string DisplayName = "DisplayName";
        internal const string Description = "Description";
        internal const string References = "References";
        internal const string Reference = "Reference";
        internal const string HasTypeDefinition = "HasTypeDefinition";
        internal const string ReferenceType = "ReferenceType";
        internal const string NodeId = "NodeId";
        internal const string ParentNodeId = "ParentNodeId";
        internal const string DataType = "DataType";
        internal const string AccessLevel = "AccessLevel";
        internal const string ArrayDimensions = "ArrayDimensions";
        internal const string ValueRank = "ValueRank";
        internal const string Field = "Field";
        internal const string Name = "Name";
        internal const string Object = "Object";
        /// <summary>
        /// Matched in GetDataTypeEnum: "DT" maps to DateTime and "TOD" to Time_Of_Day, while "DTL"
        /// applies only when the data type is composite.
        /// </summary>
        internal const string DataAndTime = "DT";
        internal const string TimeOfDay = "TOD";
        internal const string DTL = "DTL";
        /// <summary>
        /// Stored in node id form without a namespace part, so they don't match GeneralNodeIdRegex.
        /// </summary>
        internal const string ObjectReferenceType = "i=58";
        internal const string FolderReferenceType = "i=61";
        internal const string Locale = "Locale";
        internal const string UaObjectType = "UAObjectType";
    }
}
