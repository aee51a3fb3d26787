using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Based on https://tools.ietf.org/html/rfc4122#section-4.1.1
    /// </summary>
    public static class GuidGenerator
    {
        /// <summary>
        /// Use this to generate the name of libs you've generated on DU machines
        /// and need to uniquely identify.
        /// </summary>
        public static readonly Guid s_NamespaceGuidForDcbStudioGeneratedLibs = new Guid("01E65202-A240-4D52-A62F-47EF448E7D67");

        /// <summary>
        /// Generate an UUID based on a name
        /// </summary>
        /// <param name="name">A machine or feature name</param>
        /// <returns>The resulting Guid</returns>
        public static Guid CreateNameBasedGuidInDcbNameSpace(string name)
        {
            // The same name always gives the same Guid, a version 5 (SHA-1) UUID in a fixed
            // namespace.
            return CreateNameBasedGuidV3OrV5(s_NamespaceGuidForDcbStudioGeneratedLibs, name, false);
        }

        /// <summary>
        ///     Creates a name based UUID using the algorithm from RFC 4122 §4.3.
        /// </summary>
        /// <returns>The resulting UUID</returns>
        /// <param name="namespaceId">The ID of the namespace.</param>
        /// <param name="name">The name (within that namespace).</param>
        /// <param name="useMd5Hash">Only true for V3, where md5 is being used. If we never touch V3, we shall never be here.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="name"/> is null.</exception>
        /// <seealso cref="CreateNameBasedGuidInDcbNameSpace(string)" />
        public static Guid CreateNameBasedGuidV3OrV5(Guid namespaceId, string name, bool useMd5Hash)
        {
            // The namespace is hashed in big-endian field order. Guid.ToByteArray stores the first
            // three fields little-endian, so they are swapped first.
            byte[] convertedNamespaceGuid = SerialiseToNetworkByteOrder(namespaceId);
            // A null name makes GetBytes throw ArgumentNullException.
            byte[] nameBytes = Encoding.UTF8.GetBytes(name);
            byte[] fullName = Concat(convertedNamespaceGuid, nameBytes);
            byte[] hash = CalculateHash(useMd5Hash, fullName);
            byte[] result = new byte[16];
            // Keeps the first 16 bytes of the hash; SHA-1 yields 20 bytes and MD5 exactly 16.
            Array.Copy(hash, 0, result, 0, 16);

            // Sets the version and variant bits, then swaps back to the Guid layout so that
            // ToString shows the big-endian form.
            FormatUuidV3Or5(result, useMd5Hash ? 3 : 5);

            return new Guid(result);
        }
        /// <summary>
        /// Calculates a compound guid taking all arguments passed in and xoring (or "unioning") them together.
        /// </summary>
        /// <param name="guidsToCombine"></param>
        /// <returns></returns>
        public static Guid Combine(params Guid[] guidsToCombine)
        {
            // XOR makes the result independent of argument order. A Guid passed twice cancels out,
            // and no arguments give Guid.Empty.
            ArgumentForSQ.VerifyNotNull(guidsToCombine, "guidsToCombine");
            var accumulatorBytes = Guid.Empty.ToByteArray();
            foreach (var guidToCombine in guidsToCombine)
            {
                Combine(accumulatorBytes, guidToCombine.ToByteArray());
            }
            return new Guid(accumulatorBytes);
        }

        /// <summary>
        /// Set accumulatorBytes to the result of xoring it element wise with bytesToAdd, mutating the input, accumulatorBytes! 
        /// </summary>
        /// <param name="accumulatorBytes"></param>
        /// <param name="bytesToAdd"></param>
        public static void Combine(byte[] accumulatorBytes, byte[] bytesToAdd)
        {
            // bytesToAdd must be at least as long as accumulatorBytes. Extra bytes are ignored,
            // and a shorter array throws IndexOutOfRangeException.
            ArgumentForSQ.VerifyNotNull(accumulatorBytes, "accumulatorBytes");
            ArgumentForSQ.VerifyNotNull(bytesToAdd, "bytesToAdd");
            for (int index = 0; index < accumulatorBytes.Length; ++index)
            {
                accumulatorBytes[index] ^= bytesToAdd[index];
            }
        }

        private static byte[] SerialiseToNetworkByteOrder(Guid g)
        {
            byte[] convertedBytes = g.ToByteArray();
            SwapGuidByteOrder(convertedBytes);
            return convertedBytes;
        }

        /// <summary>
        /// Reverses the 4-, 2- and 2-byte leading fields. For example, 00 01 02 03 becomes 03 02 01
        /// 00. Applying it twice restores the original.
        /// </summary>
        private static void SwapGuidByteOrder(byte[] convertedBytes)
        {
            Array.Reverse(convertedBytes, 0, 4);
            Array.Reverse(convertedBytes, 4, 2);
            Array.Reverse(convertedBytes, 6, 2);
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            List<byte> workingSet = new List<byte>(a);
            workingSet.AddRange(b);
            return workingSet.ToArray();
        }

        private static byte[] CalculateHash(bool useMd5Hash, byte[] fullName)
        {
            using (var hashAlgorithm = useMd5Hash ? (HashAlgorithm)MD5.Create() : SHA1.Create())
            {
                return hashAlgorithm.ComputeHash(fullName);
            }
        }

        private static void FormatUuidV3Or5(byte[] hash, int v)
        {
            // The high nibble of byte 6 holds the version. For example, 0x3C becomes 0x5C for
            // version 5.
            hash[6] &= 0x0F;
            hash[6] |= (byte)(v << 4);

            // Clears the top three bits and sets the top one, so byte 8 ends in 0x80–0x9F. For
            // example, 0xF7 becomes 0x97.
            hash[8] &= 0x1F;
            hash[8] |= 0x80;

            SwapGuidByteOrder(hash);
        }
    }
}
