/*
 * Supplies a minimal attribute set with no core object and an empty reset, and a value holder
 * built on it. The holder stores a byte blob and answers IConvertible-style conversions as a
 * Boolean: the first stored byte being non-zero gives true, and every other conversion returns its
 * type's zero, minimum or empty value. The blob starts as one zero byte, so a new instance reads
 * false.
 */
using System;

using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable
{
    public class DummyAttributeSet : IAttributeSet
    {
        public void ResetToDefaultValues()
        {
        }

        public ICoreObject CoreObject
        {
            get { return null; }
        }
    }

    public class ValueConcrete : DummyAttributeSet, IModify, IImmediateModify
    {
        /// <summary>
        /// The Value getter wraps this array in a new CoreBlob on each read, and the setter
        /// replaces the array with the assigned blob's bytes.
        /// </summary>
        private Byte[] RealValue = new Byte[1];

        public ValueConcrete()
        {
            // InvalidInput starts empty rather than null.
            InvalidInput = String.Empty;
        }

        public TypeCode GetTypeCode()
        {
            return TypeCode.Boolean;
        }

        public Boolean ToBoolean(IFormatProvider provider)
        {
            // Only the first byte is checked; for example, 0x01 gives true, 0x00 gives false, and
            // later bytes are ignored.
            return Value.ReadToArray()[0] > 0;
        }

        public Char ToChar(IFormatProvider provider)
        {
            return Char.MinValue;
        }

        public SByte ToSByte(IFormatProvider provider)
        {
            return 0;
        }

        public Byte ToByte(IFormatProvider provider)
        {
            return Byte.MinValue;
        }

        public Int16 ToInt16(IFormatProvider provider)
        {
            return 0;
        }

        public UInt16 ToUInt16(IFormatProvider provider)
        {
            return UInt16.MinValue;
        }

        public Int32 ToInt32(IFormatProvider provider)
        {
            return 0;
        }

        public UInt32 ToUInt32(IFormatProvider provider)
        {
            return UInt32.MinValue;
        }

        public Int64 ToInt64(IFormatProvider provider)
        {
            return 0;
        }

        public UInt64 ToUInt64(IFormatProvider provider)
        {
            return UInt64.MinValue;
        }

        public Single ToSingle(IFormatProvider provider)
        {
            return 0f;
        }

        public Double ToDouble(IFormatProvider provider)
        {
            return 0d;
        }

        public Decimal ToDecimal(IFormatProvider provider)
        {
            return Decimal.Zero;
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            return DateTime.MinValue;
        }

        public String ToString(IFormatProvider provider)
        {
            return String.Empty;
        }

        public Object ToType(Type conversionType, IFormatProvider provider)
        {
            // Boolean is the only conversion handled; any other target type returns null instead
            // of throwing.
            if (conversionType == typeof(Boolean))
            {
                return ToBoolean(provider);
            }

            return null;
        }

        public String InvalidInput { get; set; }

        public CoreBlob Value
        {
            get { return new CoreBlob(RealValue); }
            set { RealValue = value.ReadToArray(); }
        }
    }
}
