/*
 * Describes a structure node type. DataType is always Struct, and the type name is required, so
 * null or an empty string throws ArgumentNullException.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using System;
    using Common.OpcuaInjection.Interfaces;
    using Resources.DataType;

    internal class CompositeType : ICompositeType
    {
        public CompositeType(ObjectType objectType, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            this.DataType = DataType.Struct;
            this.ObjectType = objectType;
            this.DataTypeName = name;
        }

        public ObjectType ObjectType { get; }

        public DataType DataType { get; }

        public string DataTypeName { get; }
    }
}
