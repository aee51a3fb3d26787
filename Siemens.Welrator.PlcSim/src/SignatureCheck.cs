/*
 * Checks files that sit beside the running assembly by comparing a native loader's answer with a
 * locally computed hash, then shows a single message that lists the mismatches. The public
 * CheckSignature validates its input, resolves each name against the assembly directory, filters
 * the paths through IsInvalid, and calls PromptMessage only if at least one file failed. For each
 * file that exists, IsValid draws a fresh salt and asks the native Check export for up to 100
 * result bytes. It compares those bytes with SHA-1 of the salt, the text "true" and the full path.
 * The Random and SHA-1 instances are per-object state shared by every file checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Siemens.Welrator.PlcSim
{
    internal class SignatureCheck
    {
        /// <summary>
        /// Supplies a new salt for every file; the same salt goes both to the native call and to
        /// ComputeExpectedSha1, so both results depend on it.
        /// </summary>
        private readonly Random Rng = new Random();
        private readonly SHA1CryptoServiceProvider Sha1 = new SHA1CryptoServiceProvider();

        /// <summary>
        /// Called with a 100-byte buffer and its size; IsValid reads resultLen back as the number
        /// of meaningful bytes in that buffer.
        /// </summary>
        [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern void Check(string filename, int salt, byte[] result, int resultMaxLen, ref int resultLen);

        [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CharSet = CharSet.Unicode)]
        private static extern void PromptMessage(string message);

        public void CheckSignature(string[] files)
        {
            // An empty array is rejected with the same ArgumentNullException as a null one.
            if (files == null || files.Length == 0)
            {
                throw new ArgumentNullException(nameof(files));
            }

            // Rooted paths are refused because every name is later combined with the assembly
            // directory, and Path.Combine discards the first argument when the second is rooted.
            if (files.Any(Path.IsPathRooted))
            {
                throw new ArgumentException("file paths must be relative paths");
            }

            IEnumerable<string> fileSet = GetAbsolutePathRelativeToExecutingAssembly(files);
            this.CheckSignature(fileSet);
        }

        private void CheckSignature(IEnumerable<string> absoluteFileSet)
        {
            // ToList forces the lazy path sequence, so the native check runs once per file before
            // any message is built.
            List<string> violatingFiles = absoluteFileSet.Where(this.IsInvalid).ToList();
            if (violatingFiles.Any())
            {
                ShowViolationMessage(violatingFiles);
            }
        }

        private bool IsInvalid(string absoluteFilePath)
        {
            return !this.IsValid(absoluteFilePath);
        }

        private bool IsValid(string fileFullPath)
        {
            // A missing file counts as valid, so it never appears in the violation message.
            if (!File.Exists(fileFullPath))
                return true;

            // The salt ranges from 0 to 99999, because the upper bound of Next is exclusive.
            int salt = Rng.Next(0, 100000);
            byte[] binaryResult = new byte[100];
            int realLength = 0;
            Check(fileFullPath, salt, binaryResult, 100, ref realLength);

            byte[] expectedResult = this.ComputeExpectedSha1(fileFullPath, salt);
            // SHA-1 always yields 20 bytes, so any other reported length fails without a byte
            // comparison; otherwise only the first realLength bytes of the buffer are compared.
            if (expectedResult.Length != realLength)
            {
                return false;
            }

            return expectedResult.SequenceEqual(binaryResult.Take(realLength));
        }

        private byte[] ComputeExpectedSha1(string absoluteFileName, int salt)
        {
            // Example: salt 42 and path C:\App\a.dll hash the UTF-8 bytes of the text
            // 42trueC:\App\a.dll.
            string file = $"{salt}true{absoluteFileName}";
            byte[] raw = Encoding.UTF8.GetBytes(file);
            return this.Sha1.ComputeHash(raw);
        }

        private static void ShowViolationMessage(IEnumerable<string> files)
        {
            StringBuilder sb = new StringBuilder("Please repair the installation.");
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("The following files have an invalid signature:");
            // Only bare file names are listed; the directory part is stripped.
            foreach (string file in files.Select(Path.GetFileName))
            {
                sb.AppendLine("- " + file);
            }

            PromptMessage(sb.ToString());
        }

        private static IEnumerable<string> GetAbsolutePathRelativeToExecutingAssembly(IEnumerable<string> relativePath)
        {
            string dir = GetAssemblyDirectory(Assembly.GetExecutingAssembly());
            foreach (string file in relativePath)
            {
                yield return Path.Combine(dir, file);
            }
        }

        private static string GetAssemblyDirectory(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            // CodeBase is a file URI; '#' is escaped first because Uri would otherwise read it as
            // the start of a fragment and cut the path there.
            var uri = new Uri(assembly.CodeBase.Replace("#", "%23"));
            return Path.GetDirectoryName(uri.LocalPath);
        }
    }
}
