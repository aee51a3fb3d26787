/*
 * Bundles ciphertext with the salt, IV, AES-GCM tag and a GUID needed to decrypt it, and passes
 * the work to SymmetricCryptoOperations. EncryptData hands over a null salt, so each call derives
 * its key from a fresh random 32-byte salt and gets a random 12-byte IV. DecryptData reuses the
 * stored salt, IV and tag with the given password.
 */
using System;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto
{
    /// <summary>
    /// datatype to store and transport encryption information and encrypted data within the symbol entry strings
    /// </summary>
    internal class EncryptionInformation
    {
        public Guid UniqueEncryptionId { get; private set; }
        public byte[] EncryptedData { get; private set; }
        public byte[] Salt { get; private set; }
        public byte[] InitializationVector { get; private set; }
        public byte[] AuthenticationTag { get; private set; }

        internal bool IsEncryptionInformationValid
        {
            get
            {
                // A null array makes the lifted comparison false, so null and empty arrays both
                // count as invalid.
                return Salt?.Length > 0 &&
                       InitializationVector?.Length > 0 &&
                       AuthenticationTag?.Length > 0;
            }
        }

        internal bool HoldsEncryptedData
        {
            get
            {
                // Stays false when SymmetricCryptoOperations.EncryptData returned null after a
                // CryptographicException or a length mismatch.
                return (EncryptedData?.Length > 0) &&
                       IsEncryptionInformationValid;
            }
        }

        internal bool IsPersisted { get; set; }

        /// <summary>
        /// Creates an instance of EncryptionInformation
        /// </summary>
        /// <remarks>Make constructor internal because it works only correctly with certain encryption settings!</remarks>
        internal EncryptionInformation(byte[] encryptedData,
            byte[] salt,
            byte[] iv,
            byte[] tag,
            Guid uniqueEncryptionId)
        {
            UniqueEncryptionId = uniqueEncryptionId;
            EncryptedData = encryptedData;
            Salt = salt;
            InitializationVector = iv;
            AuthenticationTag = tag;
        }

        internal static EncryptionInformation EncryptData(byte[] dataToEncrypt, SecurePassword password)
        {
            // A new GUID for every encryption, even with the same data and password.
            var encryptionId = Guid.NewGuid();

            byte[] salt = null;
            var encryptedData =
                SymmetricCryptoOperations.EncryptData(dataToEncrypt, password, ref salt, out var iv, out var tag);

            return new EncryptionInformation(encryptedData, salt, iv, tag, encryptionId);
        }

        internal byte[] DecryptData(SecurePassword password)
        {
            // Returns null when decryption throws a CryptographicException, reports -1, or yields
            // a length that differs from EncryptedData.
            return SymmetricCryptoOperations.DecryptData(EncryptedData, password, Salt, InitializationVector,
                AuthenticationTag);
        }
    }
}
