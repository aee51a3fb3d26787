namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Version of a command. Stored in first byte of a command.
    /// Actual version is merged on first 4 bits. Last 4 bits are reserved and need to be 0.
    /// </summary>
    internal struct CommandVersion
    {
        /// <summary>
        /// Major version of the command. Must match header version.
        /// </summary>
        public int Major => this.m_CommandVersionByte >> 4;

        /// <summary>
        /// Minor version of the command.
        /// </summary>
        public int Minor => this.m_CommandVersionByte & 0x0F;

        /// <summary>
        /// Casts byte to <see cref="CommandVersion"/>.
        /// </summary>
        /// <param name="numericValue">Byte to be casted</param>
        /// <returns>The casted <see cref="CommandVersion"/></returns>
        public static explicit operator CommandVersion(byte numericValue)
        {
            // The byte is stored without validation. For example, 0x21 reads as Major 2 and Minor
            // 1, because Major is the high nibble and Minor the low nibble.
            return new CommandVersion { m_CommandVersionByte = numericValue };
        }

        /// <summary>
        /// Casts <see cref="CommandVersion"/> to byte.
        /// </summary>
        /// <param name="commandVersion"><see cref="CommandVersion"/> to be casted</param>
        /// <returns>The casted byte</returns>
        public static implicit operator byte(CommandVersion commandVersion)
        {
            return commandVersion.m_CommandVersionByte;
        }

        /// <summary>
        /// The whole struct is this one byte, so casting to and from byte round-trips exactly.
        /// default(CommandVersion) reads as version 0.0.
        /// </summary>
        private byte m_CommandVersionByte;
    }
}
