namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using System;
    using System.Linq;
    using System.IO;

    /// <summary>
    /// A utility class for setting and reading field in a stream with a specified endian.
    /// </summary>
    internal class StreamHelper
    {
        /// <summary>
        /// The endian of the stream
        /// </summary>
        private readonly bool m_IsLittleEndian = true;

        /// <summary>
        /// The endian of the machine is not the same as the endian of the underlying stream
        /// </summary>
        private readonly bool m_NeedToFlipEndianness;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamHelper"/> class.
        /// </summary>
        /// <param name="littleEndian">if set to <c>true</c> this instance will read and write in format as little endian. Otherwise, it will read and write in format as big endian.</param>
        public StreamHelper(bool littleEndian = true)
        {
            this.m_IsLittleEndian = littleEndian;
            // True when the machine byte order differs from the stream's, e.g. a big-endian stream
            // on a little-endian machine. Only the read methods use it; the writers shift bytes
            // explicitly and do not depend on machine order.
            this.m_NeedToFlipEndianness = BitConverter.IsLittleEndian != this.m_IsLittleEndian;
        }

        /// <summary>
        /// Write an unsigned short to the specified stream
        /// </summary>
        /// <param name="val">The unsigned short to be written</param>
        /// <param name="workingStream">The working stream</param>
        public void WriteField(ushort val, Stream workingStream)
        {
            if (this.m_IsLittleEndian)
            {
                // Example: 0x1234 is written as 0x34, 0x12; the big-endian branch writes 0x12,
                // 0x34.
                workingStream.WriteByte((byte)val);
                workingStream.WriteByte((byte)(val >> 8));
            }
            else
            {
                workingStream.WriteByte((byte)(val >> 8));
                workingStream.WriteByte((byte)(val));
            }
        }

        /// <summary>
        /// Write a byte to the specified stream
        /// </summary>
        /// <param name="val">The byte to be written</param>
        /// <param name="workingStream">The working stream</param>
        public void WriteField(byte val, Stream workingStream)
        {
            workingStream.WriteByte(val);
        }

        /// <summary>
        /// Write an integer to the specified stream
        /// </summary>
        /// <param name="val">The content of the field to be written</param>
        /// <param name="workingStream">The working stream</param>
        public void WriteField(int val, Stream workingStream)
        {
            if (this.m_IsLittleEndian)
            {
                // Example: 0x01020304 is written as 04 03 02 01 here and as 01 02 03 04 in
                // big-endian order.
                workingStream.WriteByte((byte)val);
                workingStream.WriteByte((byte)(val >> 8));
                workingStream.WriteByte((byte)(val >> 16));
                workingStream.WriteByte((byte)(val >> 24));
            }
            else
            {
                workingStream.WriteByte((byte)(val >> 24));
                workingStream.WriteByte((byte)(val >> 16));
                workingStream.WriteByte((byte)(val >> 8));
                workingStream.WriteByte((byte)val);
            }
        }

        /// <summary>
        /// Write a byte array to the specified stream
        /// </summary>
        /// <param name="buffer">The content of the field to be written</param>
        /// <param name="workingStream">The working stream</param>
        public void WriteField(byte[] buffer, Stream workingStream)
        {
            workingStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Read a numeric field from the specified stream
        /// </summary>
        /// <param name="valueBuffer">The buffer to store the first bytes read from the stream</param>
        /// <param name="workingStream">The stream supposed to be read</param>
        public void ReadNumericField(ref byte[] valueBuffer, Stream workingStream)
        {
            // The buffer is passed by ref because reversal replaces the array rather than
            // reversing it in place. The whole buffer is reversed, so it must hold exactly one
            // value. On a short read the buffer is left as read, without reversal, and no error is
            // raised.
            if (workingStream.Read(valueBuffer, 0, valueBuffer.Length) != valueBuffer.Length)
            {
                return;
            }

            // The endian of reading buffer is different from the one of the machine, we need to reverse it.
            if (this.m_NeedToFlipEndianness)
            {
                // reverse the order of the bytes
                valueBuffer = valueBuffer.Reverse().ToArray();
            }
        }

        /// <summary>
        /// Read an unsigned short from the specified stream
        /// </summary>
        /// <param name="ushortBuffer">The buffer to store first two bytes of within the stream</param>
        /// <param name="workingStream">The input stream</param>
        /// <returns>The uint16 read value</returns>
        public ushort ReadField(byte[] ushortBuffer, Stream workingStream)
        {
            // The buffer should be exactly two bytes: a longer buffer is reversed as a whole, and
            // only its first two bytes are converted. The caller's array is never reversed, since
            // the ref only replaces this method's copy of the reference.
            this.ReadNumericField(ref ushortBuffer, workingStream);
            return BitConverter.ToUInt16(ushortBuffer, 0);
        }

        /// <summary>
        /// Read a byte from the specified stream
        /// </summary>
        /// <param name="workingStream">The stream within which the byte is stored</param>
        /// <returns>The byte read</returns>
        /// <exception cref="InvalidDataException">Expected 1 bytes in buffer but got 0, this indicates that the format expected did not match the actual data and will be treated as an error</exception>
        public byte ReadByteField(Stream workingStream)
        {
            byte[] byteBuffer = new byte[1];
            // Unlike the numeric reads, a missing byte throws InvalidDataException instead of
            // returning a stale value.
            if (workingStream.Read(byteBuffer, 0, 1) != 1)
            {
                throw new InvalidDataException();
            }

            return byteBuffer[0];
        }

        /// <summary>
        /// Read an int from the specified stream
        /// </summary>
        /// <param name="workingStream">The stream supposed to be read</param>
        /// <returns>The int value read</returns>
        public int ReadIntField(Stream workingStream)
        {
            // A fresh buffer means bytes missing after a short read stay zero.
            byte[] intBuffer = new byte[4];
            this.ReadNumericField(ref intBuffer, workingStream);
            return BitConverter.ToInt32(intBuffer, 0);
        }
    }
}
