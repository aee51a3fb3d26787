/*
 * Describes an array of a plain element type. DataType is fixed to Array, and the element type is
 * whatever the caller passes in arrayDataType, unlike CompositeArrayType, which always uses
 * Struct.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using System;
    using Common.OpcuaInjection.Interfaces;
    using Resources.DataType;

    internal class SimpleArrayType : ISimpleArrayType
    {
        public SimpleArrayType(ObjectType objectType, DataType arrayDataType, string arrayDimensions, int valueRank)
        {
            // Only the dimensions string is required; valueRank and arrayDataType are stored
            // unchecked.
            if (string.IsNullOrEmpty(arrayDimensions))
            {
                throw new ArgumentNullException(nameof(arrayDimensions));
            }

            this.DataType = DataType.Array;
            this.ObjectType = objectType;
            this.ArrayDimensions = arrayDimensions;
            this.ValueRank = valueRank;
            this.ArrayDataType = arrayDataType;
        }

        public ObjectType ObjectType { get; }

        public DataType DataType { get; }

        public DataType ArrayDataType { get; }

        public string ArrayDimensions { get; }

        public int ValueRank { get; }
    }
}
