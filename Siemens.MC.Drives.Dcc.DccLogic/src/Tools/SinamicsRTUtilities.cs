namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using System.Linq;

    /// <summary>
    /// Utilities for interaction with Sinamics RT devices.
    /// </summary>
    internal static class SinamicsRTUtilities
    {
        /// <summary>
        /// String constant for the RAMDISK root, used to convert paths between representations.
        /// </summary>
        private const string s_RamdiskRootString = "/RAMDISK";

        /// <summary>
        /// Converts specified path to internal Sinamics RT representation.
        /// </summary>
        /// <param name="original">The original path.</param>
        /// <returns>Converted path.</returns>
        public static string ConvertPathToRTInternal(string original)
        {
            string converted = original;
            // Only a leading prefix is replaced; e.g. "/RAMDISK/x" becomes "A:/x", and other paths
            // are kept as given.
            if (original.StartsWith(s_RamdiskRootString))
            {
                converted = @"A:" + original.Substring(s_RamdiskRootString.Length);
            }

            // Every result ends in a NUL character, converted or not.
            converted += "\0";

            return converted;
        }

        /// <summary>
        /// For a GUID represented as a byte array in .Net, format the byte array so that it can be interpreted by CPRT (i.e. first 3 words are swapped).
        /// </summary>
        /// <param name="original">The .Net byte vector.</param>
        /// <returns>The same array with necessary bytes (first 8) flipped.</returns>
        public static byte[] FlipGuidDotnetBytes(byte[] original)
        {
            // flip first 4 bytes
            byte[] swap = original.Take(4).Reverse().Concat(
                // then flip the next 2 bytes
                original.Skip(4).Take(2).Reverse())
                // flip the next 2 bytes
                .Concat(original.Skip(6).Take(2).Reverse())
                // and append the rest as is
                .Concat(original.Skip(8)).ToArray();

            // Guid.ToByteArray stores the first three fields little-endian, and reversing each
            // gives their big-endian order. Example: bytes 00 to 0F become 03 02 01 00 05 04 07 06
            // 08 … 0F. The result is a new array; the input is not changed.
            return swap;
        }
    }
}
