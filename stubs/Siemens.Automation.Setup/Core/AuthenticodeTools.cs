// Stand-in for the setup engine's Authenticode check (Setup.Core): trusts a file only when its embedded signature can be verified here.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

namespace Siemens.Automation.Setup.Core
{
    public static class AuthenticodeTools
    {
        /// <summary>
        /// True only if the PE file carries an Authenticode signature whose PKCS#7 signature and certificate
        /// chain verify and whose signed image digest matches the file. Anything that cannot be checked is untrusted.
        /// </summary>
        public static bool IsTrusted(string path)
        {
            try
            {
                byte[] file = File.ReadAllBytes(path);
                int pe = BitConverter.ToInt32(file, 0x3C);
                if (BitConverter.ToUInt32(file, pe) != 0x00004550) return false;      // "PE\0\0"
                int optional = pe + 24;
                bool pe32Plus = BitConverter.ToUInt16(file, optional) == 0x20B;
                int checksumOffset = optional + 64;
                int securityDirOffset = optional + (pe32Plus ? 144 : 128);
                int certOffset = BitConverter.ToInt32(file, securityDirOffset);
                int certSize = BitConverter.ToInt32(file, securityDirOffset + 4);
                if (certOffset <= 0 || certSize <= 8 || certOffset + certSize > file.Length) return false;

                int pkcsLength = BitConverter.ToInt32(file, certOffset) - 8;        // WIN_CERTIFICATE header
                if (BitConverter.ToUInt16(file, certOffset + 6) != 0x0002 || pkcsLength <= 0) return false;
                byte[] pkcs7 = new byte[pkcsLength];
                Array.Copy(file, certOffset + 8, pkcs7, 0, pkcsLength);

                SignedCms cms = new SignedCms();
                cms.Decode(pkcs7);
                cms.CheckSignature(false);

                string oid;
                byte[] signedDigest = ReadIndirectDigest(cms.ContentInfo.Content, out oid);
                using (HashAlgorithm hash = CreateHash(oid))
                {
                    if (hash == null) return false;
                    hash.TransformBlock(file, 0, checksumOffset, null, 0);
                    hash.TransformBlock(file, checksumOffset + 4, securityDirOffset - checksumOffset - 4, null, 0);
                    hash.TransformFinalBlock(file, securityDirOffset + 8, certOffset - securityDirOffset - 8);
                    return Equal(hash.Hash, signedDigest);
                }
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage("AuthenticodeTools", LogMessageSeverity.Warning, "Signature of " + path + " not verified", ex.Message, "IsTrusted()");
                return false;
            }
        }

        private static HashAlgorithm CreateHash(string oid)
        {
            switch (oid)
            {
                case "1.3.14.3.2.26": return SHA1.Create();
                case "2.16.840.1.101.3.4.2.1": return SHA256.Create();
                case "2.16.840.1.101.3.4.2.2": return SHA384.Create();
                case "2.16.840.1.101.3.4.2.3": return SHA512.Create();
                default: return null;
            }
        }

        /// <summary>SpcIndirectDataContent ::= SEQUENCE { data, messageDigest DigestInfo { AlgorithmIdentifier, OCTET STRING } }.</summary>
        private static byte[] ReadIndirectDigest(byte[] der, out string oid)
        {
            int pos = 0;
            int end = Enter(der, ref pos, 0x30);
            Skip(der, ref pos);                          // data
            Enter(der, ref pos, 0x30);                   // DigestInfo
            Enter(der, ref pos, 0x30);                   // AlgorithmIdentifier
            int oidLength = Header(der, ref pos, 0x06);
            oid = DecodeOid(der, pos, oidLength);
            pos += oidLength;
            if (pos < end && der[pos] == 0x05) Skip(der, ref pos);   // NULL parameters
            int digestLength = Header(der, ref pos, 0x04);
            byte[] digest = new byte[digestLength];
            Array.Copy(der, pos, digest, 0, digestLength);
            return digest;
        }

        private static int Enter(byte[] der, ref int pos, byte tag)
        {
            int length = Header(der, ref pos, tag);
            return pos + length;
        }

        private static void Skip(byte[] der, ref int pos)
        {
            int length = Header(der, ref pos, der[pos]);
            pos += length;
        }

        private static int Header(byte[] der, ref int pos, byte tag)
        {
            if (der[pos++] != tag) throw new CryptographicException("Unexpected ASN.1 tag");
            int length = der[pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++) length = (length << 8) | der[pos++];
            }
            return length;
        }

        private static string DecodeOid(byte[] der, int pos, int length)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(der[pos] / 40).Append('.').Append(der[pos] % 40);
            long value = 0;
            for (int i = 1; i < length; i++)
            {
                value = (value << 7) | (uint)(der[pos + i] & 0x7F);
                if ((der[pos + i] & 0x80) == 0) { sb.Append('.').Append(value); value = 0; }
            }
            return sb.ToString();
        }

        private static bool Equal(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }
    }
}
