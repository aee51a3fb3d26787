/*
 * Wraps a System.IO.Stream to read and write the fields of YDB data. Each reading GetBytes
 * overload consumes exactly the bytes of one value from the current position, and throws
 * YdbStreamReaderException when fewer are delivered. Numbers are decoded with BitConverter in host
 * byte order. Composite overloads hand the stream itself to the constructors of CfoInstance,
 * YdbDataSection and YdbContainer, so nested objects read in sequence from one shared position.
 * Writers append at the current position, and the parameterless GetBytes returns everything
 * written so far; this is how the data classes turn a fresh MemoryStream into a byte array.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Tools;
using Siemens.MC.Drives.Dcc.Ydb.YdbPacket;

namespace Siemens.MC.Drives.Dcc.Ydb.Stream
{
    public class YdbStream
    {
        #region Fields

        /// <summary>
        /// Supplied by the caller. Nothing in this class disposes it, and Position moves the same
        /// cursor the stream itself uses.
        /// </summary>
        private readonly System.IO.Stream m_Stream;

        #endregion

        #region Properties

        internal long Length
        {
            get { return m_Stream.Length; }
        }

        internal long Position
        {
            get { return m_Stream.Position; }
            set { m_Stream.Position = value; }
        }

        #endregion

        #region Constructor

        public YdbStream(System.IO.Stream stream)
        {
            m_Stream = stream;
        }

        #endregion

        #region GetBytes

        /// <summary>
        /// Reads from the start whatever the current position is, and leaves the stream at that
        /// position.
        /// </summary>
        internal byte[] GetBytes()
        {
            //read the entire stream:
            long oldPosition = m_Stream.Position;
            // Example: after four bytes are written to a fresh MemoryStream, the position is 4.
            // This seeks to 0, returns those four bytes and seeks back to 4, so the next write
            // appends.
            m_Stream.Seek(0, SeekOrigin.Begin);

            var bufferOut = new byte[m_Stream.Length];

            // A single Read must fill the buffer. A stream that returns fewer bytes in one call
            // makes this throw instead of retrying.
            if (m_Stream.Read(bufferOut, 0, (int)m_Stream.Length) != m_Stream.Length)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            m_Stream.Seek(oldPosition, SeekOrigin.Begin);

            return bufferOut;
        }

        internal byte[] GetBytes(int length)
        {
            // Validated first, so a negative or oversized length fails with
            // YdbStreamReaderException instead of an allocation error.
            VerifyReadLength(length);

            var bufferOut = new byte[length];

            if (m_Stream.Read(bufferOut, 0, length) != length)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            return bufferOut;
        }

        internal void GetBytes(out byte length)
        {
            var bufferOut = new byte[1];

            if (m_Stream.Read(bufferOut, 0, 1) != 1)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            length = bufferOut[0];
        }

        /// <summary>
        /// Example: the bytes 03 0A give 0x0A03 on a little-endian host, matching what
        /// WriteLittleEndian(ushort) writes.
        /// </summary>
        internal void GetBytes(out ushort uint16Value)
        {
            var bufferOut = new byte[2];

            if (m_Stream.Read(bufferOut, 0, 2) != 2)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            uint16Value = BitConverter.ToUInt16(bufferOut, 0);
        }

        internal void GetBytes(out uint uint32Value)
        {
            var bufferOut = new byte[4];

            if (m_Stream.Read(bufferOut, 0, 4) != 4)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            uint32Value = BitConverter.ToUInt32(bufferOut, 0);
        }

        internal void GetBytes(out byte[] bytesValue, int length)
        {
            VerifyReadLength(length);

            var bufferOut = new byte[length];
            if (m_Stream.Read(bufferOut, 0, length) != length)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            bytesValue = bufferOut;
        }

        internal void GetBytes(out Guid guid)
        {
            var bufferOut = new byte[16];
            if (m_Stream.Read(bufferOut, 0, 16) != 16)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            guid = YdbTools.ByteArrayToGuid(bufferOut);
        }

        internal void GetBytes(out YdbDataSection ds)
        {
            ds = new YdbDataSection(this);
        }

        internal void GetBytes(out YdbContainer container, YdbFileType type)
        {
            container = new YdbContainer(this, type);
        }

		internal void GetBytes(out CfoInstance cfoInstance)
        {
          cfoInstance = new CfoInstance(this);
        }


        /// <summary>
        /// Reads a 32-bit length, then that many bytes decoded as UTF-8; a length of 0 gives an
        /// empty string.
        /// </summary>
        internal void GetBytes(out string text)
        {
            var tmpBuffer = new byte[4];

            if (m_Stream.Read(tmpBuffer, 0, 4) != 4)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            uint rawLength = BitConverter.ToUInt32(tmpBuffer, 0);

            // The length is checked as a long, so values above int.MaxValue are rejected before
            // the cast to int below. On a seekable stream, a length past the end also fails before
            // any buffer is allocated.
            VerifyReadLength(rawLength);

            var length = (int)rawLength;

            tmpBuffer = new byte[length];

            if (m_Stream.Read(tmpBuffer, 0, length) != length)
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }

            text = Encoding.UTF8.GetString(tmpBuffer, 0, tmpBuffer.Length);
        }

        /// <summary>
        /// Reads a 32-bit pin id, looks the pin up in the block type, and reads the value using the
        /// byte count the switch assigns to the pin's data type; for example, an Integer16 pin
        /// reads 2 bytes. The raw bytes are kept without conversion, and an unlisted data type
        /// throws NotImplementedException.
        /// </summary>
        internal void GetBytes(out Pin pin, DcbType blockType)
        {
            //pin.Id
            uint pinId;
            GetBytes(out pinId);

            DcbPin dcbPin = blockType.GetPin(pinId);

            byte[] pinValue;

            switch (dcbPin.DccDataType)
            {
            case DccDataType.ToDo_T:
                GetBytes(out pinValue, 1);
                break;

            case DccDataType.Bit:
                GetBytes(out pinValue, 1);
                break;

            case DccDataType.Word:
                GetBytes(out pinValue, 2);
                break;

            case DccDataType.DWord:
                GetBytes(out pinValue, 4);
                break;

            case DccDataType.ComConnectorIn:
                GetBytes(out pinValue, 2);
                break;

            case DccDataType.Integer8:
                GetBytes(out pinValue, 1);
                break;

            case DccDataType.Float:
                GetBytes(out pinValue, 4);
                break;

            case DccDataType.Double:
                GetBytes(out pinValue, 4);
                break;

            case DccDataType.Integer16:
                GetBytes(out pinValue, 2);
                break;

            case DccDataType.Integer32:
                GetBytes(out pinValue, 4);
                break;

            case DccDataType.Bicoinput:
                GetBytes(out pinValue, 4);
                break;

            case DccDataType.Bicooutput:
                GetBytes(out pinValue, 4);
                break;

            default:
                throw new NotImplementedException();
            }

            pin = new Pin(pinId, dcbPin.Name, dcbPin.DccDataType, pinValue);
        }

        /// <summary>
        /// Passes straight through and returns however many bytes the stream delivered, with no
        /// check; callers must test the count themselves.
        /// </summary>
        internal int Read(byte[] buffer, int offset, int count)
        {
            return m_Stream.Read(buffer, offset, count);
        }

        /// <summary>
        /// The length must be between 0 and int.MaxValue and, when the stream can seek, no larger
        /// than what remains after the current position. Non-seekable streams skip the last check
        /// and rely on the caller's test of the Read count.
        /// </summary>
        private void VerifyReadLength(long length)
        {
            if (length < 0 || length > int.MaxValue ||
                (m_Stream.CanSeek && length > m_Stream.Length - m_Stream.Position))
            {
                throw new YdbStreamReaderException("Byte array not filled in");
            }
        }

        #endregion

        #region Write

        internal void Write(byte val)
        {
            m_Stream.WriteByte(val);
        }

        /// <summary>
        /// On a little-endian host, HostToNetworkOrder swaps the bytes, so writing the low byte of
        /// the swapped value first emits the high byte first: 0x1234 becomes 12 34.
        /// WriteLittleEndian(ushort) gives 34 12 for the same value.
        /// </summary>
        internal void Write(ushort val)
        {
            short tmp = IPAddress.HostToNetworkOrder((short) val);
            m_Stream.WriteByte((byte) tmp);
            m_Stream.WriteByte((byte) (tmp >> 8));
        }

        /// <summary>
        /// Writes the low byte first with no swap: -2 (0xFFFE) becomes FE FF.
        /// </summary>
        internal void Write(short val)
        {
            m_Stream.WriteByte((byte) val);
            m_Stream.WriteByte((byte) (val >> 8));
        }

        /// <summary>
        /// Same swap as Write(ushort): on a little-endian host, 0x12345678 becomes 12 34 56 78.
        /// </summary>
        internal void Write(uint val)
        {
            int tmp = IPAddress.HostToNetworkOrder((int) val);
            m_Stream.WriteByte((byte) tmp);
            m_Stream.WriteByte((byte) (tmp >> 8));
            m_Stream.WriteByte((byte) (tmp >> 16));
            m_Stream.WriteByte((byte) (tmp >> 24));
        }

        /// <summary>
        /// Low byte first with no swap: 0x12345678 becomes 78 56 34 12.
        /// </summary>
        internal void Write(int val)
        {
            m_Stream.WriteByte((byte) val);
            m_Stream.WriteByte((byte) (val >> 8));
            m_Stream.WriteByte((byte) (val >> 16));
            m_Stream.WriteByte((byte) (val >> 24));
        }

        internal void Write(byte[] buffer)
        {
            m_Stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Uses YdbTools.GuidToByteArray, so the bytes follow the Guid's text order, which is the
        /// order ByteArrayToGuid expects when reading them back.
        /// </summary>
        internal void Write(Guid guid)
        {
            byte[] bytes = YdbTools.GuidToByteArray(guid);

            m_Stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The cast to short can make the value negative, but each byte cast keeps only the low
        /// eight bits, so 0xFFFF still writes FF FF. The output is low byte first on any host.
        /// </summary>
        internal void WriteLittleEndian(ushort val)
        {
            var tmp = (short) val;
            m_Stream.WriteByte((byte) tmp);
            m_Stream.WriteByte((byte) (tmp >> 8));
        }

        /// <summary>
        /// Low byte first on any host; this is the order the BitConverter-based readers decode on
        /// little-endian hosts.
        /// </summary>
        internal void WriteLittleEndian(uint val)
        {
            var tmp = (int) val;
            m_Stream.WriteByte((byte) tmp);
            m_Stream.WriteByte((byte) (tmp >> 8));
            m_Stream.WriteByte((byte) (tmp >> 16));
            m_Stream.WriteByte((byte) (tmp >> 24));
        }

        #endregion
    }
}
