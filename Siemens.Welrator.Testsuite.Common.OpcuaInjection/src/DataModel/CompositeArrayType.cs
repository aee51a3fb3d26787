/*
 * Describes a node type that is an array of structures. DataType is fixed to Array and
 * ArrayDataType to Struct. The object type, dimensions, value rank and structure type name come
 * from the caller.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using System;
    using Common.OpcuaInjection.Interfaces;
    using Resources.DataType;

    internal class CompositeArrayType : ICompositeArrayType
    {
        public CompositeArrayType(ObjectType objectType, string arrayDimensions, int valueRank, string dataTypeName)
        {
            // IsNullOrEmpty also rejects an empty string with ArgumentNullException, not only
            // null, and the same holds for arrayDimensions below.
            if (string.IsNullOrEmpty(dataTypeName))
            {
                throw new ArgumentNullException(nameof(dataTypeName));
            }

            if (string.IsNullOrEmpty(arrayDimensions))
            {
                throw new ArgumentNullException(nameof(arrayDimensions));
            }

            this.DataType = DataType.Array;
            this.ArrayDataType = DataType.Struct;
            this.ObjectType = objectType;
            this.ArrayDimensions = arrayDimensions;
            // Stored as given; it is not range-checked or compared against ArrayDimensions.
            this.ValueRank = valueRank;
            this.DataTypeName = dataTypeName;
        }

        public ObjectType ObjectType { get; }

        public DataType DataType { get; }

        public DataType ArrayDataType { get; }

        public string ArrayDimensions { get; }

        public int ValueRank { get; }

        public string DataTypeName { get; }
    }
}
