/*
 * Helpers for YDB encoding: enum parsing, conversions between byte arrays, hexadecimal text and
 * Guids, UTF-8 decoding, and zlib compression through ZlibDeflateStream. The Guid helpers go
 * through hex text, so a Guid's bytes are stored in the order of its printed digits, and
 * GuidToByteArray and ByteArrayToGuid reverse each other.
 */
using System;
using System.Text;
using System.Linq;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using Siemens.Automation.Compression;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Array = System.Array;

namespace Siemens.MC.Drives.Dcc.Ydb.Tools
{
    internal static class YdbTools
    {
        #region Public methods

        /// <summary>
        /// Enum.Parse throws ArgumentException on an unknown name, and accepts numeric text even
        /// when no member has that value.
        /// </summary>
        public static T ConvertToEnum<T>(string obj)
        {
            return (T) Enum.Parse(typeof (T), obj);
        }

        /// <summary>
        /// The 16 bytes become 32 hex digits, which the Guid string constructor reads in printed
        /// order, unlike Guid(byte[]). Example: bytes 01 02 03 04 and so on give a Guid starting
        /// 01020304-. Any other input length produces a string the constructor rejects.
        /// </summary>
        public static Guid ByteArrayToGuid(byte[] inputArray)
        {
            return new Guid(BytesToBytesString(inputArray));
        }

        public static byte[] GuidToByteArray(Guid guid)
        {
            byte[] byteArray = StringToBytes(guid.ToString().Replace("-", string.Empty));

            return byteArray;
        }

        public static string BytesToString(byte[] bytesInput)
        {
            return Encoding.UTF8.GetString(bytesInput, 0, bytesInput.Length);
        }

        public static string BytesToBytesString(byte[] bytesInput)
        {
            var outputStringBuilder = new StringBuilder(bytesInput.Length*2);

            foreach (byte bt in bytesInput)
            {
                // X02 gives two uppercase hex digits per byte, padded with a leading zero: 10
                // becomes 0A.
                outputStringBuilder.Append(bt.ToString("X02"));
            }

            return outputStringBuilder.ToString();
        }

        /// <summary>
        /// Returns null for null or odd-length input instead of throwing. A pair that is not hex
        /// throws InvalidDataException, with the parse error as the inner exception.
        /// </summary>
        public static byte[] HexStringToBytes(string hexString)
        {
            if (hexString == null)
            {
                return null;
            }

            int length = hexString.Length;
            if (length % 2 != 0)
            {
                return null;
            }

            int newLength = length/2;
            var buffer = new byte[newLength];

            try
            {
                for (int i = 0; i != newLength; i++)
                {
                    buffer[i] = (byte) int.Parse(hexString.Substring(i*2, 2), NumberStyles.HexNumber);
                }
            }
            catch (Exception ex)
            {
                throw new InvalidDataException("Invalid data", ex);
            }

            return buffer;
        }

        /// <summary>
        /// No checks are made: an odd length drops the last character ("ABC" gives the single byte
        /// 0xAB), a null string throws, and a non-hex pair makes Convert.ToByte throw
        /// FormatException.
        /// </summary>
        public static byte[] StringToBytes(string strInput)
        {
            int iInLength = strInput.Length/2;
            var bytesOut = new byte[iInLength];

            for (int c = 0; c < iInLength; c++)
            {
                bytesOut[c] = Convert.ToByte(strInput.Substring(c*2, 2), 16);
            }

            return bytesOut;
        }

        public static byte[] Compress(byte[] inputToCompress)
        {
            ZlibDeflateStream zlibCompressionStream = null;

            try
            {
                var ms = new MemoryStream(inputToCompress.Length);

                zlibCompressionStream = new ZlibDeflateStream(ms, CompressionMode.Compress, true);

                zlibCompressionStream.Write(inputToCompress, 0, inputToCompress.Length);

                // Disposed before ms.ToArray() so the compressor has written all its output. It is
                // then set to null so that the finally block disposes it only when an exception
                // occurred first.
                zlibCompressionStream.Dispose();
                zlibCompressionStream = null;

                return ms.ToArray();
            }
            finally
            {
                zlibCompressionStream?.Dispose();
            }
        }

        public static byte[] Uncompress(byte[] inputToDecompress)
        {
            using (var zlibDecompressionStream = new ZlibDeflateStream(new MemoryStream(inputToDecompress),
                                                                       CompressionMode.Decompress, false))
            {
                // The buffer starts at 100 times the compressed length and grows when it is full.
                var buffer = new byte[inputToDecompress.Length*100];

                int bytesUncompressed = 0;
                int bytesRead;
                // Each Read asks for the free space left in the buffer, and the buffer doubles
                // when it fills exactly. Example: a 10-byte input starts with 1000 bytes, grows to
                // 2000 once 1000 bytes are read, and the loop ends when Read returns 0.
                while ((bytesRead = zlibDecompressionStream.Read(buffer, bytesUncompressed, buffer.Length - bytesUncompressed)) > 0)
                {
                    bytesUncompressed += bytesRead;
                    if (bytesUncompressed == buffer.Length)
                    {
                        Array.Resize(ref buffer, buffer.Length*2);
                    }
                }

                // Copies only the bytes actually produced, dropping the unused tail of the buffer.
                var result = new byte[bytesUncompressed];

                Buffer.BlockCopy(buffer, 0, result, 0, bytesUncompressed);

                return result;
            }
        }

        #endregion
    }
}
