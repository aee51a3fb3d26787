/*
 * Verifies installed binaries by asking a native export for a salted hash of each file and
 * comparing it with a SHA-1 computed here over the same salt, a fixed marker and the file's
 * absolute path. The public entry rejects empty or rooted input and resolves the names against the
 * executing assembly's folder. It then collects the files whose hashes differ and hands their
 * names to a native prompt. The random source and hash provider are instance fields used by every
 * file checked through one instance.
 */
namespace Siemens.Welrator.PlcSim
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Reflection;
   using System.Runtime.InteropServices;
   using System.Security.Cryptography;
   using System.Text;

   internal class SignatureCheck
   {
      /// <summary>
      /// The managed side reads only the first resultLen bytes of result, and passes the buffer
      /// length as resultMaxLen.
      /// </summary>
      [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
      private static extern void Check(string filename, int salt, byte[] result, int resultMaxLen, ref int resultLen);

      [DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CharSet = CharSet.Unicode)]
      private static extern void PromptMessage(string message);

      public void CheckSignature(string[] files)
      {
         if (files == null || files.Length == 0)
         {
            throw new ArgumentNullException("files");
         }

         // Rooted paths are refused because each name is later combined with the assembly
         // directory, and Path.Combine would drop that directory and keep a rooted path as it is.
         if (files.Any(Path.IsPathRooted))
         {
            throw new ArgumentException("file paths must be relative paths");
         }

         IEnumerable<string> absoluteFileSet = GetAbsolutePathRelativeToExecutingAssembly(files);
         CheckSignature(absoluteFileSet);
      }

      private void CheckSignature(IEnumerable<string> absoluteFileSet)
      {
         // ToList runs the lazy path sequence once, so each file is hashed a single time even
         // though the result is both tested with Any and enumerated for the message.
         var invalidFiles = absoluteFileSet.Where(IsInvalid).ToList();
         if (invalidFiles.Any())
         {
            ShowViolationMessage(invalidFiles);
         }
      }

      private bool IsInvalid(string absoluteFilePath)
      {
         return !IsValid(absoluteFilePath);
      }

      private bool IsValid(string fileFullPath)
      {
         if (!File.Exists(fileFullPath))
         {
            return true;
         }

         // Each file gets a new salt in the range 0 to 99999; the native result and
         // ComputeExpectedSha1 must use the same salt, so they are compared within this call only.
         int salt = Rng.Next(0, 100000);
         byte[] hash = new byte[100];
         int hashLen = 0;
         Check(fileFullPath, salt, hash, 100, ref hashLen);

         byte[] expected = ComputeExpectedSha1(fileFullPath, salt);

         // A length mismatch, including a native result of zero bytes, fails before any byte
         // comparison; a SHA-1 hash is 20 bytes long.
         if (expected.Length != hashLen)
         {
            return false;
         }

         return expected.SequenceEqual(hash.Take(hashLen));
      }

      private byte[] ComputeExpectedSha1(string absoluteFileName, int salt)
      {
         // For example, salt 42 and path C:\App\a.dll hash the UTF-8 bytes of the text
         // "42trueC:\App\a.dll".
         var saltedData = Encoding.UTF8.GetBytes(string.Format("{0}true{1}", salt, absoluteFileName));
         return Sha1.ComputeHash(saltedData);
      }

      private static void ShowViolationMessage(IEnumerable<string> files)
      {
         var sb = new StringBuilder("Please repair the installation.");
         sb.AppendLine();
         sb.AppendLine();
         sb.AppendLine("The following files have an invalid signature:");
         // Only bare file names are listed, not the full paths that were checked.
         foreach (var fileName in files.Select(Path.GetFileName))
         {
            sb.AppendLine("- " + fileName);
         }

         PromptMessage(sb.ToString());
      }

      private static IEnumerable<string> GetAbsolutePathRelativeToExecutingAssembly(IEnumerable<string> relativePath)
      {
         var dir = GetAssemblyDirectory(Assembly.GetExecutingAssembly());
         foreach (var path in relativePath)
            yield return Path.Combine(dir, path);
      }

      private static string GetAssemblyDirectory(Assembly assembly)
      {
         if (assembly == null)
         {
            throw new ArgumentNullException("assembly");
         }

         // '#' is escaped first because Uri would otherwise read it as the start of a fragment and
         // cut the path there; LocalPath then turns the file URI back into a local path.
         string uri = new Uri(assembly.CodeBase.Replace("#", "%23")).LocalPath;
         return Path.GetDirectoryName(uri);
      }

      private readonly Random Rng = new Random();

      private readonly SHA1CryptoServiceProvider Sha1 = new SHA1CryptoServiceProvider();
   }
}
