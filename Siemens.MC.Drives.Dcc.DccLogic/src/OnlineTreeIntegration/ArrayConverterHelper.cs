using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    /// <summary>
    /// Packs bytes big-endian into uints behind a leading length word, and unpacks them again.
    /// </summary>
    static class ArrayConverterHelper
    {
        /// <summary>
        /// Writes the Data of the Byte-array into the u32 Array
        /// The first 32 Bit Data field stores the number of Byte elements which are stored in the Array
        /// Private Use: Stores the length of the byte array (in an additional unit32)
        /// </summary>
        /// <param name="byteArray"> byte Array which contains the binary information which should be stored </param>
        /// <returns>DWORD Array (starts with unique ID (size))</returns>
        public static List<uint> TransformToU32(byte[] byteArray)
        {

            var u32Array = new List<uint>();


            // The length word, plus one word per full group of four, plus one for a partial group.
            // Example: 5 bytes give 5/4+2 = 3.
            u32Array.Capacity = byteArray.Length / 4 + 1 + 1;
            // First Field is for Length-Comparison
            u32Array.Add((uint)byteArray.Length);

            bool LastValueUncompleted = false;// Last value can be completed with 0 if no 4 bytes are used
            // Add some value at the start for the length information
            int i;
            uint u32Temp = 0;
            for (i = 0; i < byteArray.Length; i++)
            {
                // Earlier bytes move up, so the first byte of a full group ends in the top byte.
                // Example: {0x01,0x02,0x03,0x04} becomes 0x01020304.
                u32Temp <<= 8;
                u32Temp |= byteArray[i];

                LastValueUncompleted = true;

                // i is never negative, so Abs changes nothing. A word is complete after every
                // fourth byte.
                if (System.Math.Abs(i % 4) == 3)
                {
                    u32Array.Add(u32Temp);
                    u32Temp = 0;
                    LastValueUncompleted = false;
                }

            }
            // The trailing partial word is right-aligned, not padded at the bottom. Example: 5
            // bytes 0x01..0x05 give [5, 0x01020304, 0x00000005].
            if (LastValueUncompleted)
            {
                u32Array.Add(u32Temp);
            }


            return u32Array;
        }


        /// <summary>
        /// Writes the Data of the Uint32 Array into the Byte Array
        /// The first 32 Bit Data field stores the number of Byte elements which are stored in the Array
        /// Private Use: Stores the length of the byte array (in an additional uint32)
        /// </summary>
        /// <param name="uintArrayEnumerable">DWORD Array (starts with the Size</param>
        /// <returns>Byte Array</returns>
        public static List<byte> TransformToByte(IEnumerable<uint> uintArrayEnumerable)
        {
            using (var enumerator = uintArrayEnumerable.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    return null;
                }
                var length = enumerator.Current;

                var byteArray = new List<byte>();
                // Obtains the Size of the Byte Array which was used to store this information
                while (length > 0 && enumerator.MoveNext())
                {
                    var u32Value = enumerator.Current;

                    // Stores in the described case 4 Bytes
                    if (length > 3)
                    {

                        var ubUint8 = (byte)((u32Value >> 24) & 0xFF);
                        // Hidden Error: 0 should not be in the sequence -> This would means, that on the bytearray writer

                        // is an error and would stop converting object into a bytestream
                        // Support-Ticket: we have to verify this for acx interaction. Eventuell we have to use another invalid value instead
                        if (ubUint8 == 0)
                        {
                            return null;
                        }

                        byteArray.Add(ubUint8);
                        length--;
                    }
                    // Parts together of 3 uint8 values
                    if (length > 2)
                    {

                        var ubUint8 = (byte)((u32Value >> 16) & 0xFF);
                        // Hidden Error: 0 should not be in the sequence -> This would means, that on the bytearray writer

                        // is an error and would stop converting object into a bytestream
                        // Support-Ticket: we have to verify this for acx interaction. Eventuell we have to use another invalid value instead
                        if (ubUint8 == 0)
                        {
                            return null;
                        }

                        byteArray.Add(ubUint8);
                        length--;
                    }
                    // Clean case
                    if (length > 1)
                    {

                        var ubUint8 = (byte)((u32Value >> 8) & 0xFF);
                        // Hidden Error: 0 should not be in the sequence -> This would means, that on the bytearray writer

                        // is an error and would stop converting object into a bytestream
                        // Support-Ticket: we have to verify this for acx interaction. Eventuell we have to use another invalid value instead
                        if (ubUint8 == 0)
                        {
                            return null;
                        }

                        byteArray.Add(ubUint8);
                        length--;
                    }
                    // Clean case
                    if (length > 0)
                    {

                        var ubUint8 = (byte)(u32Value & 0xFF);
                        // Hidden Error: 0 should not be in the sequence -> This would means, that on the bytearray writer

                        // is an error and would stop converting object into a bytestream
                        // Support-Ticket: we have to verify this for acx interaction. Eventuell we have to use another invalid value instead
                        if (ubUint8 == 0)
                        {
                            return null;
                        }


                        byteArray.Add(ubUint8);
                        length--;
                    }
                }
                // A nonzero value here means the input ran out of words.
                if (length == 0)
                {
                    return byteArray;
                }

                return null;
            }

        }
    }
}
