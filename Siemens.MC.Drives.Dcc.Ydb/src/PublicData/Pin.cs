using System;
using System.IO;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// Holds data of an inpin / outpin object for creation.
    /// </summary>
    public class Pin : IComparable<Pin>
    {
        /// <summary>
        /// The Value of the pin.
        /// </summary>
        private readonly byte[] m_ValueByteArray;

        /// <summary>
        /// The name of the pin
        /// </summary>
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// The pinid of the pin.
        /// </summary>
        private uint m_PinId;

        public uint PinId
        {
            get { return m_PinId; }
            set { m_PinId = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pinID">The id of the pin.</param>
        /// <param name="name">The name of the pin.</param>
        /// <param name="type">The type of the pin.</param>
        /// <param name="value">The value of the pin.</param>
        public Pin(uint pinID, string name, DccDataType type, byte[] value)
        {
            m_PinId = pinID;
            m_Name = name;
            m_ValueByteArray = value;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pinID">The id of the pin.</param>
        /// <param name="name">The name of the pin.</param>
        /// <param name="type">The type of the pin.</param>
        /// <param name="value">The value of the pin.</param>
        public Pin(uint pinID, string name, DccDataType type, Object value)
        {
            m_PinId = pinID;
            m_Name = name;
            m_ValueByteArray = ConvertValueToByteArrayValue(type, value);
        }

        /// <summary>
        /// Pins order by PinId alone, and Block.Pins sorts with this. Two pins with the same id
        /// compare equal, so their relative order after the sort is not fixed.
        /// </summary>
        public int CompareTo(Pin other)
        {
            ArgumentForSQ.VerifyNotNull(other, "other");
            return(m_PinId.CompareTo(other.PinId));
        }
        
        internal byte[] GetBytes()
        {
            // The record is the pin id as 4 little-endian bytes, followed by the stored value
            // bytes unchanged. A bool pin with id 5 gives 5 bytes: 05 00 00 00 01.
            YdbStream ydbStream = new YdbStream(new MemoryStream(100));
            ydbStream.WriteLittleEndian(m_PinId);
            ydbStream.Write(m_ValueByteArray);
            return ydbStream.GetBytes();
        }

        /// <summary>
        /// Helper function to convert the object value to a byte array.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="value">Value as object.</param>
        /// <returns>The byte array if value as byte array.</returns>
        private byte[] ConvertValueToByteArrayValue(DccDataType type, Object value)
        {
            // The boxed value must be exactly the cast type, so a boxed int for DccUint16 throws
            // InvalidCastException. BitConverter writes in machine byte order, which is
            // little-endian on the usual x86 and x64 targets.
            switch (type)
            {
                // Bool, Uint8 and Char8 give 1 byte. The 16-bit types and DccMemInfo8 give 2. The
                // 32-bit types, DccPtr32 and both float types give 4.
                case DccDataType.DccBool:
                    return BitConverter.GetBytes(((bool)value));
                case DccDataType.DccUint8:
                    return new byte[] { (byte)value };
                case DccDataType.DccUint16:
                    return BitConverter.GetBytes((UInt16)value);
                case DccDataType.DccUint32:
                    return BitConverter.GetBytes((UInt32)value);
                case DccDataType.DccInt16:
                    return BitConverter.GetBytes((Int16)value);
                case DccDataType.DccInt32:
                    return BitConverter.GetBytes((Int32)value);
                case DccDataType.DccChar8:
                    return new byte[] { (byte)value };
                case DccDataType.DccMemInfo8:
                    return BitConverter.GetBytes((UInt16)value);
                case DccDataType.DccPtr32:
                    return BitConverter.GetBytes((UInt32)value);
                case DccDataType.DccSingle:
                    return BitConverter.GetBytes((Single)value);
                case DccDataType.DccDummyFloat:
                    return BitConverter.GetBytes((Single)value);
                case DccDataType.DccAlarmParam32:
                   return BitConverter.GetBytes(DataTypeHelper.GetStructAlarmIdValue((String)value));
                // Unlisted types throw, so a new DccDataType needs a case here and in the reverse
                // conversion.
                default:
                    throw new ArgumentOutOfRangeException("type", "Wrong DccDataType");
            }
        }

        /// <summary>
        /// Helper function to convert byte array to object.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="value">Value as a byte array.</param>
        /// <returns>The value as object (with the correct data type.)</returns>
        private object ConvertByteArrayValueToValue(DccDataType type, byte[] value)
        {
            // Reverses the conversion above, so value must hold at least as many bytes as that
            // type writes. For DccBool, any non-zero first byte reads back as true.
            switch (type)
            {
                case DccDataType.DccBool:
                    return (Convert.ToBoolean(value[0]));
                case DccDataType.DccUint8:
                    return (value[0]);
                case DccDataType.DccUint16:
                    return (BitConverter.ToUInt16(value,0));
                case DccDataType.DccUint32:
                    return (BitConverter.ToUInt32(value, 0));
                case DccDataType.DccInt16:
                    return (BitConverter.ToInt16(value, 0));
                case DccDataType.DccInt32:
                    return (BitConverter.ToInt32(value, 0));
                case DccDataType.DccChar8:
                    return (value[0]);
                case DccDataType.DccMemInfo8:
                    return (BitConverter.ToUInt16(value, 0));
                case DccDataType.DccPtr32:
                    return (BitConverter.ToUInt32(value, 0));
                case DccDataType.DccSingle:
                    return (BitConverter.ToSingle(value, 0));
                case DccDataType.DccDummyFloat:
                    return (BitConverter.ToSingle(value, 0));
                case DccDataType.DccAlarmParam32:
                    return DataTypeHelper.GetStructAlarmIdValue(BitConverter.ToUInt32(value, 0));
                default:
                    throw new ArgumentOutOfRangeException("type", "Wrong DccDataType");
            }
        }
    }
}
