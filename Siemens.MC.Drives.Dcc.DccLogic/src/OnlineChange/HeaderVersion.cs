namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Represents version value in header.
    /// <seealso cref="ChangeCommandHeader"/>
    /// </summary>
    internal struct HeaderVersion
    {
        /// <summary>
        /// Major version of header.
        /// </summary>
        public byte Major => (byte)((this.m_NumericValue & 0xFF00) >> 8);

        /// <summary>
        /// Minor version of header.
        /// </summary>
        public byte Minor => (byte)(this.m_NumericValue & 0xFF);

        /// <summary>
        /// Casts ushort to <see cref="HeaderVersion"/>.
        /// </summary>
        /// <param name="numericValue">Ushort value to be casted</param>
        /// <returns>Casted <see cref="HeaderVersion"/></returns>
        public static explicit operator HeaderVersion(ushort numericValue)
        {
            // Any ushort is accepted. The high byte becomes Major and the low byte becomes Minor,
            // so 0x0102 gives Major 1 and Minor 2.
            return new HeaderVersion { m_NumericValue = numericValue };
        }

        /// <summary>
        /// Casts <see cref="HeaderVersion"/> to ushort.
        /// </summary>
        /// <param name="headerVersion"><see cref="HeaderVersion"/> to be casted</param>
        /// <returns>Casted ushort</returns>
        public static implicit operator ushort(HeaderVersion headerVersion)
        {
            return headerVersion.m_NumericValue;
        }

        /// <summary>
        /// This is the only field, so the cast back to ushort returns the value cast in, and
        /// default reads as 0.0.
        /// </summary>
        private ushort m_NumericValue;
    }
}
