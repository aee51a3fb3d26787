/*
 * Holds the attributes of one OPC UA node as read from XML, for subclasses to build on. The
 * constructor turns absent attributes (null) into defaults and parses the access level to an int
 * once. All properties are get-only, so values are fixed after construction.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel
{
    using System.Collections.Generic;
    using Common.OpcuaInjection.Interfaces;

    /// <summary>
    /// Missing attributes get defaults here: DataType "Int", ValueRank "-1", ArrayDimensions empty.
    /// </summary>
    internal abstract class OpcuaNodeModel
    {
        /// <summary>
        /// Null for dataType, accessLevel, arrayDimensions or valueRank means the attribute is
        /// absent. The other arguments are stored as given, including null.
        /// </summary>
        protected OpcuaNodeModel(
            string nodeId,
            string displayName,
            string dataType,
            bool isUaVariable,
            string accessLevel,
            string arrayDimensions,
            string valueRank,
            IEnumerable<INodeDescription> descriptions,
            string typeDefinition)
        {
            this.NodeId = nodeId;
            this.DisplayName = displayName;
            this.DataType = dataType ?? "Int";
            this.IsUaVariable = isUaVariable;
            this.TypeDefinition = typeDefinition;
            this.Descriptions = descriptions;
            // GetAccessLevel reads only its argument and Constants, so its place among these
            // assignments does not matter.
            this.AccessLevel = this.GetAccessLevel(accessLevel);
            this.ArrayDimensions = arrayDimensions ?? string.Empty;
            this.ValueRank = valueRank ?? Constants.DefaultValueForValueRank;
        }

        internal string DisplayName { get; }

        internal string NodeId { get; }

        /// <summary>
        /// Being virtual, a subclass getter may return something other than the value normalized in
        /// the constructor.
        /// </summary>
        internal virtual string DataType { get; }

        internal string ArrayDimensions { get; }

        internal string ValueRank { get; }

        internal int AccessLevel { get; }

        internal bool IsUaVariable { get; }

        internal IEnumerable<INodeDescription> Descriptions { get; }

        internal string TypeDefinition { get; }

        /// <summary>
        /// A missing attribute gives 1. Text that fails to parse gives 0, because TryParse leaves
        /// 0, e.g. "3" gives 3 and "rw" gives 0.
        /// </summary>
        private int GetAccessLevel(string accessLevelFromXml)
        {
            if (accessLevelFromXml == null)
            {
                return Constants.DefaultValueForAccessLevel;
            }

            // The bool result is ignored. Signed text such as "-5" parses to -5 and is returned as
            // is.
            int.TryParse(accessLevelFromXml, out var accessLevel);

            return accessLevel;
        }
    }
}
