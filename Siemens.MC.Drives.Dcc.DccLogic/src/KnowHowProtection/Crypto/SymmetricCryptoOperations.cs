using System.Security.Cryptography;
using Siemens.Automation.Cryptography;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto
{
    /// <summary>
    /// Password-based AES-GCM encryption. The key comes from PBKDF2 (Rfc2898DeriveBytes) with
    /// SHA-512 and 20000 iterations over password and salt. Changing any of these constants leaves
    /// previously encrypted data undecryptable.
    /// </summary>
    internal static class SymmetricCryptoOperations
    {
        private const int s_HashIterations = 20000;
        private const int s_SaltLength = 32;
        private const AesGcmKeySizes s_AesKeySize = AesGcmKeySizes.SIZE_256BITS;
        /// <summary>
        /// Must match s_AesKeySize: 256 bits / 8 = 32 bytes.
        /// </summary>
        private const int s_AesKeySizeBytes = 32;
        /// <summary>
        /// 12 bytes = 96 bits, the usual IV length for GCM.
        /// </summary>
        private const int s_IVLength = 12;
        private static readonly HashAlgorithmName s_HashAlgorithm = HashAlgorithmName.SHA512;

        /// <summary>
        /// Encrypts a byte[] with the AesGcm algorithm. Salt will be filled with a random value if null, IV is
        /// always filled with a random value.
        /// </summary>
        /// <param name="salt">passed as ref to make sure the parameter won't be null after the method call
        /// and thus is guaranteed to contain the value that was used for the key derivation</param>
        /// <param name="tag">AES-GCM authentication tag</param>
        internal static byte[] EncryptData(byte[] dataToEncrypt, SecurePassword password, ref byte[] salt,
            out byte[] IV, out byte[] tag)
            
        {
            // generate initialization vector
            IV = new byte[s_IVLength];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(IV, 0, s_IVLength);
            }

            // derive key from password
            byte[] derivedKey = DeriveKeyFromPassword(password, ref salt);
            byte[] encryptionResult = null;
            tag = null;
            int encryptionLength = 0;
            try
            {
                AesGcmOpenSSLCryptoServiceProvider aes = new AesGcmOpenSSLCryptoServiceProvider(s_AesKeySize);
                encryptionLength = aes.Encrypt(dataToEncrypt, null, derivedKey, IV, ref encryptionResult, ref tag);
            }
            catch (CryptographicException)
            {
                return null;
            }
            finally
            {
                // Runs on success and on exception, so the derived key is purged before the method
                // returns.
                Utilities.PurgeSensitiveDataFromMemory(derivedKey);
            }

            // GCM ciphertext is exactly as long as the plaintext, so any difference is treated as
            // failure. Salt and IV are already set for the caller even when null is returned.
            if (encryptionLength != encryptionResult.Length || encryptionLength != dataToEncrypt.Length)
            {
                return null;
            }

            return encryptionResult;
        }

        internal static byte[] DecryptData(byte[] dataToDecrypt, SecurePassword password, byte[] salt, byte[] IV,
            byte[] tag)
        {
            // derive key from password
            byte[] derivedKey = DeriveKeyFromPassword(password, ref salt);
            byte[] decryptionResult = null;
            int decryptionLength = 0;
            try
            {
                AesGcmOpenSSLCryptoServiceProvider aes = new AesGcmOpenSSLCryptoServiceProvider(s_AesKeySize);
                decryptionLength = aes.Decrypt(dataToDecrypt, null, tag, derivedKey, IV, ref decryptionResult);
            }
            catch (CryptographicException)
            {
                return null;
            }
            finally
            {
                Utilities.PurgeSensitiveDataFromMemory(derivedKey);
            }

            // A length of -1 or one that differs from the input counts as failure. Callers get
            // null for these and for a CryptographicException alike.
            if (decryptionLength == -1 || decryptionLength != dataToDecrypt.Length)
            {
                return null;
            }

            return decryptionResult;
        }

        private static byte[] DeriveKeyFromPassword(SecurePassword password, ref byte[] salt)
        {
            // Only a null salt is replaced. An empty array is used as given.
            if (salt == null)
            {
                //new random salt
                salt = new byte[s_SaltLength];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(salt);
                }
            }

            Rfc2898DeriveBytes derivationAlgo =
                new Rfc2898DeriveBytes(password.GetPlain(), salt, s_HashIterations, s_HashAlgorithm);
            // The same password and salt always yield the same 32-byte key, which lets DecryptData
            // reproduce it.
            return derivationAlgo.GetBytes(s_AesKeySizeBytes);
        }
    }
}
