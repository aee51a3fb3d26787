/*
 * Creates and checks password hashes for chart protection, delegating key derivation and SHA-1 to
 * a native library. Stored hashes are recognised by string length alone: a base64 SHA-1 of the
 * password, an unversioned salted key, and the current form prefixed with a version character.
 * GenerateHash always produces the versioned form. The password is copied to unmanaged memory only
 * for the native call and is zeroed and freed afterwards.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    static class ProtectionHelper
    {
        const string AlgorithmId       = "SHA256";
        const int    AlgorithmBlockSize = 32;
        /// <summary>
        /// Part of every derived key, so a different value would stop existing hashes from
        /// matching.
        /// </summary>
        const long   Iterations         = 80000;

        #region V17 Hash

        const int Sha1BlockSize  = 20; // Sha1 block size is 160 bits
        const int OldHashLength  = 28; // Hash count of padded binary hash code (20) + ==
        /// <summary>
        /// In practice salt and key are 32 bytes each, which base64 encodes to 44 characters with
        /// padding; CheckHash splits at 44 accordingly.
        /// </summary>
        const int V16HashLength  = 88; // Hash count of two base 64 blocks (32 + 20) * 4 / 3
        const int VersionedHashLength = 89; // V16 Hash prefixed with a character specifying the hash algorithm
        const  char CurrentHashVersion = 'A'; // Modified Base64 using [0-9a-zA-Z.-]

        /// <summary>
        /// Sizes are in bytes; a negative return signals failure.
        /// </summary>
        [DllImport("FcpLogicX.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern int DeriveKey([In] string algorithmId, [In] IntPtr secret, [In] int secretSize, [In] byte[] salt, [In] int saltSize, long iterations, [Out] byte[] key, [In] int keySize);

        [DllImport("FcpLogicX.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        static extern int CalcSha1([In] IntPtr data, [In] int dataSize, [Out] byte[] hash, [In] int hashSize);

        #endregion

        /// <summary>
        /// A null or empty string counts as valid, meaning no password; the version character is
        /// checked only at the versioned length.
        /// </summary>
        public static bool IsValidHashString(string hash)
        {
            return
                String.IsNullOrEmpty(hash) ||
                hash.Length == OldHashLength ||
                hash.Length == V16HashLength ||
                hash.Length == VersionedHashLength && hash[0] == CurrentHashVersion;
        }

        public static string GenerateHash(SecureString secret, System.Security.Cryptography.RNGCryptoServiceProvider generator)
        {
            // No secret means no hash, so callers receive null instead of a string.
            if (secret == null || secret.Length == 0)
            {
                return null;
            }

            var salt = new byte[AlgorithmBlockSize];
            generator.GetBytes(salt);

            // The size is in bytes of the UTF-16 copy: a 5-character password passes 10.
            var key = DeriveKey(secret, secret.Length * 2, salt);

            // Gives 1 + 44 + 44 = 89 characters, matching VersionedHashLength.
            return CurrentHashVersion + Convert.ToBase64String(salt) + Convert.ToBase64String(key);
        }

        public static bool CheckHash(SecureString secret, string hash)
        {
            // A null or empty password, or a null hash, always fails here, even against an empty
            // stored hash.
            if (secret != null && secret.Length != 0 && hash != null)
            {
                byte[] salt;
                byte[] key;

                try
                {
                    switch (hash.Length)
                    {
                        case OldHashLength:
                            var xpHash = CalcSha1(secret);
                            // SHA-1 is taken over the UTF-16 bytes and compared as base64.
                            return Convert.ToBase64String(xpHash) == hash; // no binary hashes

                        case V16HashLength:
                            // pwd length is not part of the s7hs1 encryption in V16
                            salt = Convert.FromBase64String(hash.Substring(0, 44)); // no binary hashes
                            // This passes the character count rather than the byte count; a
                            // 6-character password passes 6, where the versioned case passes 12.
                            key = DeriveKey(secret, secret.Length, salt);
                            return Convert.ToBase64String(key) == hash.Substring(44);

                        case VersionedHashLength:

                            // An unknown version character fails instead of being tried with
                            // another algorithm.
                            if (hash[0] != CurrentHashVersion)
                            {
                                return false;
                            }

                            salt = Convert.FromBase64String(hash.Substring(1, 44)); // no binary hashes
                            // The salt follows the version character, so the key starts at index
                            // 45.
                            key = DeriveKey(secret, secret.Length * 2, salt);

                            return Convert.ToBase64String(key) == hash.Substring(45);
                    }
                }
                catch (FormatException) // stored hash not base 64 encoded
                {

                }
            }

            // Also reached for an unrecognised length or a stored hash that is not valid base64.
            return false;
        }

        static byte[] DeriveKey(SecureString secret, int secretSize, byte[] salt)
        {
            byte[] key = new byte[AlgorithmBlockSize];
            // The unmanaged UTF-16 copy exists only during the call; the finally block zeroes and
            // frees it even when the native call fails.
            var secretPtr = Marshal.SecureStringToGlobalAllocUnicode(secret);
            try
            {
                // calculate key
                var rv = DeriveKey(AlgorithmId, secretPtr, secretSize, salt, salt.Length, Iterations, key, key.Length);
                if (rv < 0)
                {
                    // The native error code appears in the exception as eight hex digits.
                    throw new FunctionChartException("FcpLogicX error " + rv.ToString("X8"));
                }
                return key;
            }
            finally //free memory
            {
                Marshal.ZeroFreeGlobalAllocUnicode(secretPtr);
            }
        }

        static byte[] CalcSha1(SecureString secret)
        {
            var sha1 = new byte[Sha1BlockSize];
            var secretPtr = Marshal.SecureStringToGlobalAllocUnicode(secret);
            try
            {
                // calculate sha-1
                var rv = CalcSha1(secretPtr, secret.Length * 2, sha1, sha1.Length);
                // Unlike key derivation, any non-zero return counts as failure here.
                if (rv != 0)
                {
                    throw new FunctionChartException("FcpLogicX error " + rv.ToString("X8"));
                }
                return sha1;
            }
            finally //free memory
            {
                Marshal.ZeroFreeGlobalAllocUnicode(secretPtr);
            }
        }
    }
}
