/*
 * Checks a fixed set of files, given relative to the executing assembly's directory, against a
 * native checker. For each file that exists, a random salt is chosen and passed to the native
 * Check. Its output is compared with a SHA-1 hash of a UTF-8 string built from the salt, a literal
 * and the full path. Files whose results differ are gathered and listed in a message through the
 * native PromptMessage. PlcSimSignatureCheck supplies the file list and runs the check.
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
        /// A null or empty array throws ArgumentNullException, and any rooted path throws
        /// ArgumentException. Both checks run before any path is resolved.
        /// </summary>
        public void CheckSignature(string[] files)
        {
            if (files == null || files.Length == 0)
            {
                throw new ArgumentNullException("files");
            }

            if (files.Any(Path.IsPathRooted))
            {
                throw new ArgumentException("file paths must be relative paths");
            }

            var absoluteFiles = GetAbsolutePathRelativeToExecutingAssembly(files);

            // absoluteFiles has type IEnumerable<string>, so this call goes to the private
            // overload and does not recurse.
            CheckSignature(absoluteFiles);
        }

        private void CheckSignature(IEnumerable<string> absoluteFileSet)
        {
            // ToList enumerates the lazy path sequence once, so each file is checked exactly once.
            var violations = absoluteFileSet.Where(IsInvalid).ToList();

            if (violations.Any())
            {
                ShowViolationMessage(violations);
            }
        }

        private bool IsInvalid(string absoluteFilePath)
        {
            return IsValid(absoluteFilePath) == false;
        }

        private readonly Random Rng = new Random();
        /// <summary>
        /// Both objects are reused for every file checked by one SignatureCheck instance.
        /// </summary>
        private readonly SHA1CryptoServiceProvider Sha1 = new SHA1CryptoServiceProvider();

        private bool IsValid(string fileFullPath)
        {
            if (File.Exists(fileFullPath) == false)
            {
                // A missing file counts as valid, so it never appears in the message.
                return true;
            }

            // The salt is in the range 0 to 99999 and changes for every file and every call.
            int salt = Rng.Next(0, 100000);

            var result = new byte[100];
            int resultLength = 0;

            // The native side writes at most result.Length, which is 100 bytes, and reports how
            // many it wrote in resultLength.
            Check(fileFullPath, salt, result, result.Length, ref resultLength);

            var expectedResult = ComputeExpectedSha1(fileFullPath, salt);

            // SHA-1 produces 20 bytes, so any other reported length fails before the bytes are
            // compared.
            if (expectedResult.Length != resultLength)
            {
                return false;
            }

            return expectedResult.SequenceEqual(result.Take(resultLength));
        }

        private byte[] ComputeExpectedSha1(string absoluteFileName, int salt)
        {
            // For example, salt 42 with path C:\app\x.dll gives the string "42trueC:\app\x.dll"
            // before it is hashed.
            var sourceBuffer = Encoding.UTF8.GetBytes(string.Format("{0}true{1}", salt, absoluteFileName));

            return Sha1.ComputeHash(sourceBuffer);
        }

        private static void ShowViolationMessage(IEnumerable<string> files)
        {
            var sb = new StringBuilder("Please repair the installation.");
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("The following files have an invalid signature:");
            // Only file names are shown, not full paths.
            foreach (var fileName in files.Select(Path.GetFileName))
            {
                sb.AppendLine("- " + fileName);
            }

            PromptMessage(sb.ToString());
        }

        [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern void Check(string filename, int salt, byte[] result, int resultMaxLen, ref int resultLen);

        [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CharSet = CharSet.Unicode)]
        private static extern void PromptMessage(string message);

        private static IEnumerable<string> GetAbsolutePathRelativeToExecutingAssembly(IEnumerable<string> relativePath)
        {
            var dir = GetAssemblyDirectory(Assembly.GetExecutingAssembly());
            foreach (var x in relativePath)
            {
                yield return Path.Combine(dir, x);
            }
        }

        private static string GetAssemblyDirectory(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // CodeBase is a URI, and '#' is escaped so it is not read as a fragment. LocalPath
            // then turns the URI back into a file path.
            var uri = new Uri(assembly.CodeBase.Replace("#", "%23"));
            return Path.GetDirectoryName(uri.LocalPath);
        }
    }

    internal class PlcSimSignatureCheck
    {
        static readonly string[] Files =
        {
            "Siemens.Automation.Basics.dll",
            "Siemens.Welrator.PlcSim.Compact.exe",
            "Siemens.Welrator.PlcSim.VplcHost.exe",
            "Siemens.Welrator.PlcSim.Vplc1200.dll",
            "Siemens.Welrator.PlcSim.Vplc1500.dll",
        };


        public static void Check()
        {
            var checker = new SignatureCheck();
            // Each call builds a new checker, so it gets its own Random and SHA-1 instances.
            checker.CheckSignature(Files);
        }
    }
}
