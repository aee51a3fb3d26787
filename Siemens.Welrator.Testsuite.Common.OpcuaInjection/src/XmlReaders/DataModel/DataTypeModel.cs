/*
 * Holds one UADataType entry read from a nodeset: its node id, its display name and whether it is
 * composite. Only the display name is required; nodeId may be null.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel
{
    using System;

    internal class DataTypeModel
    {
        public DataTypeModel(string nodeId, string displayName, bool isComposite)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                throw new ArgumentNullException(nameof(displayName));
            }

            this.IsComposite = isComposite;
            this.DisplayName = displayName;
            this.NodeId = nodeId;
        }

        internal string NodeId { get; }

        internal string DisplayName { get; }

        internal bool IsComposite { get; }
    }
}
