/*
 * A mutable record with one settable slot per basic value type, plus a Type code and an Offs
 * value; each property simply reads and writes its own private field. Several names follow C type
 * names, but the storage is the .NET type declared: Long holds a 32-bit int, UnsignedLong a 32-bit
 * uint, LongDouble a double, and SignedChar a byte, which is unsigned in .NET. The constructor
 * sets nothing, so every field starts at zero.
 */
namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    internal class UmcTypeInfoEntry
    {
        public UmcTypeInfoEntry()
        {
        }

        public double Double
        {
            get { return m_Double; }
            set { m_Double = value; }
        }

        public float Float
        {
            get { return m_Float; }
            set { m_Float = value; }
        }

        public int Long
        {
            get { return m_Long; }
            set { m_Long = value; }
        }

        public double LongDouble
        {
            get { return m_LongDouble; }
            set { m_LongDouble = value; }
        }

        public uint Offs
        {
            get { return m_Offs; }
            set { m_Offs = value; }
        }

        public short Short
        {
            get { return m_Short; }
            set { m_Short = value; }
        }

        public byte SignedChar
        {
            get { return m_SignedChar; }
            set { m_SignedChar = value; }
        }

        public ushort Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public byte UnsignedChar
        {
            get { return m_UnsignedChar; }
            set { m_UnsignedChar = value; }
        }

        public uint UnsignedLong
        {
            get { return m_UnsignedLong; }
            set { m_UnsignedLong = value; }
        }

        public ushort UnsignedShort
        {
            get { return m_UnsignedShort; }
            set { m_UnsignedShort = value; }
        }

        #region Private stuff

        private double m_Double;
        private float m_Float;
        private int m_Long;
        private double m_LongDouble;
        private uint m_Offs;
        private short m_Short;
        private byte m_SignedChar;
        private ushort m_Type;
        private byte m_UnsignedChar;
        private uint m_UnsignedLong;
        private ushort m_UnsignedShort;

        #endregion
    }
}
