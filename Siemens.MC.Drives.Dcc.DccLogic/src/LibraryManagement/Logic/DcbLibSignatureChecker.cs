/*
 * Verifies studio library files by checking that each ends with an RSA signature over its
 * preceding bytes, made with SHA-512 and checked against the public key of a PEM certificate in
 * the Keys folder under the drive descriptions path. IsStudioSignatureValidOnFiles first requires
 * that certificate file to exist and its subject organization to contain s_Siemens, then checks
 * each stream in turn and stops at the first failure. The certificate is parsed once and cached in
 * a static holder, and each file check runs under a static lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Verifies whether a dcb library signature is valid.
    /// </summary>
    internal static class DcbLibSignatureChecker
    {
        /// <summary>
        /// Checks the signature of the studio library.
        /// </summary>
        public static bool IsStudioSignatureValidOnFiles(IEnumerable<MemoryStream> filesToCheck)
        {
            // Stays false when the certificate file is missing, so no stream is examined and the
            // result is invalid.
            bool returnValue = false;

            if (DecryptionHelper.Exists(s_RelativePathCertificate, s_StudioLibCertFile1, false))
            {
                returnValue = CheckPublicKeyCertificate();
                if (returnValue)
                {
                    // An empty sequence leaves the result true, as set by the certificate check.
                    foreach (MemoryStream file in filesToCheck)
                    {
                        // Each examined stream is disposed after its check, including the one that
                        // fails; streams after a failure are neither checked nor disposed here.
                        using (file)
                        {
                            returnValue = FileSignatureMatchesContent(file);
                            if (!returnValue)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        private static bool FileSignatureMatchesContent(MemoryStream file)
        {
            lock (s_SignatureLock)
            {
                try
                {
                    byte[] dataBytesWithoutSignature;
                    byte[] attachedSignature;
                    // Content shorter than the 256-byte signature block makes this return false,
                    // so the file fails without an exception.
                    if (TrySeparateContentAndSignature(file.ToArray(), out dataBytesWithoutSignature, out attachedSignature))
                    {
                        RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)GetOrCreateX509Certificate2().PublicKey.Key;
                        // VerifyData hashes the content with SHA-512 and checks the signature with
                        // the certificate's RSA public key; any CryptographicException raised on
                        // the way is caught below and counts as a failed check.
                        return rsa.VerifyData(dataBytesWithoutSignature, new SHA512CryptoServiceProvider(), attachedSignature);
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (CryptographicException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Splits the bytes of a file into the content and the attached signature.
        /// </summary>
        /// <param name="data">bytes of file</param>
        /// <param name="dataBytesWithoutSignature">data without signature</param>
        /// <param name="attachedSignature">signature bytes</param>
        private static bool TrySeparateContentAndSignature(byte[] data, out byte[] dataBytesWithoutSignature, out byte[] attachedSignature)
        {
            // Example: a 1000-byte file yields 744 content bytes and the last 256 bytes as
            // signature; a file of exactly 256 bytes yields empty content.
            if (data.Length < s_LengthOfAttachedSignatureInBytes)
            {
                dataBytesWithoutSignature = null;
                attachedSignature = null;
                return false;
            }

            List<byte> currentData = new List<byte>(data);
            // left out signature block (2048 Bit)
            currentData.RemoveRange(data.Length - s_LengthOfAttachedSignatureInBytes, s_LengthOfAttachedSignatureInBytes);
            dataBytesWithoutSignature = currentData.ToArray();

            // The end of a file contains the actual signature block, take the last 256 bytes
            currentData = new List<byte>(data);
            // Skipping Count minus 256 keeps exactly the trailing block removed above.
            IEnumerable<byte> signature = currentData.Skip(currentData.Count - s_LengthOfAttachedSignatureInBytes);
            attachedSignature = signature.ToArray();

            return true;
        }

        private static bool CheckPublicKeyCertificate()
        {
            // The subject is uppercased so the organization match ignores case; it is split on
            // comma-space, and only a part starting with O= is tested. Example: parts CN=A and O=B
            // pass only if B contains s_Siemens.
            string subject = GetOrCreateX509Certificate2().Subject.ToUpper(DccConstants.DccCultureInfo);
            if (!String.IsNullOrEmpty(subject))
            {
                string[] split = subject.Split(new string[] { s_CommaBlank }, StringSplitOptions.RemoveEmptyEntries);
                bool O_is_Siemens = false;
                foreach (string part in split)
                {
                    if (part.StartsWith(s_OEquals) && part.Contains(s_Siemens))
                    {
                        O_is_Siemens = true;
                    }
                }
                if (!O_is_Siemens)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Relative folder of the certificate, used both for the existence check and for reading it
        /// through MpkHelper.
        /// </summary>
        private static readonly string s_RelativePathCertificate = Path.Combine(DccDomainConstants.s_DriveDescriptionsPathRelative, s_FolderCertificates);
        private static readonly object s_SignatureLock = new object();
        /// <summary>
        /// Holds the parsed certificate after the first call, so later checks reuse it without
        /// rereading the file.
        /// </summary>
        private static ObjectHolderForSQ<X509Certificate2> s_X509Certificate2 = new ObjectHolderForSQ<X509Certificate2>(); // to cache it

        /// <summary>
        /// On first call reads the certificate file, takes the base64 body of its CERTIFICATE PEM
        /// block and parses it; later calls return the cached instance.
        /// </summary>
        private static X509Certificate2 GetOrCreateX509Certificate2()
        {
            if (s_X509Certificate2.HasValue())
            {
                return s_X509Certificate2.Value;
            }

            byte[] certificateBytes = MpkHelper.GetContent(Path.Combine(s_RelativePathCertificate, s_StudioLibCertFile1));
            byte[] content = GetBytesFromPEM(Encoding.UTF8.GetString(certificateBytes), s_PemCertificate);
            s_X509Certificate2.Value = new X509Certificate2(content);

            Result.VerifyNotNull(s_X509Certificate2.Value, "s_X509Certificate2");
            return s_X509Certificate2.Value;
        }

        private static byte[] GetBytesFromPEM(string pemString, string section)
        {
            var header = "-----BEGIN " + section + "-----";
            var footer = "-----END " + section + "-----";

            // Returns null when the header is missing; otherwise start moves past the header, e.g.
            // a header at index 0 of length 27 gives start 27.
            var start = pemString.IndexOf(header, StringComparison.Ordinal);
            if (start < 0)
                return null;

            start += header.Length;
            // end is the length of the base64 body, not an index: a footer at 1027 with start 27
            // gives 1000, and a missing footer gives a negative value.
            var end = pemString.IndexOf(footer, start, StringComparison.Ordinal) - start;

            if (end < 0)
                return null;

            // Convert.FromBase64String skips the line breaks inside the PEM body.
            return Convert.FromBase64String(pemString.Substring(start, end));
        }

        private const string s_CommaBlank = ", ";
        private const string s_OEquals = "O=";
        private const string s_Siemens = "SIEMENS";

        // certificates 
        private const string s_StudioLibCertFile1 = "DCBStudioV2.2_pubkey.pem";

        private const string s_PemCertificate = "CERTIFICATE";
        private const string s_PemPublicKey = "PUBLIC KEY";
        private const string s_FolderCertificates = "Keys";
        /// <summary>
        /// Size of the trailing signature block, as produced by a 2048-bit RSA key.
        /// </summary>
        private const int s_LengthOfAttachedSignatureInBytes = 256;
    }
}
