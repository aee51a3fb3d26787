/*
 * Checks installed files by asking a native Check routine for a salted result for each file. That
 * result is compared with a SHA-1 hash computed here over the same salt, the text "true" and the
 * file's full path. The input paths must be relative and are resolved against the executing
 * assembly's directory. Every file that fails is collected, and all of them are reported in a
 * single native prompt. The random generator and hash provider are instance fields, reused for
 * every file in one call.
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
		private readonly Random Rng = new Random();

		private readonly SHA1CryptoServiceProvider Sha1 = new SHA1CryptoServiceProvider();

		[DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "Check")]
		private static extern void Check(string filename, int salt, byte[] result, int resultMaxLen, ref int resultLen);

		[DllImport("Siemens.Automation.ObjectFrame.Loader.dll", CharSet = CharSet.Unicode, EntryPoint = "PromptMessage")]
		private static extern void PromptMessage(string message);

		public void CheckSignature(string[] files)
		{
			// An empty array is rejected with the same exception as null.
			if ((files == null) || (files.Length == 0))
			{
				throw new ArgumentNullException("files");
			}
			if (files.Any(Path.IsPathRooted))
			{
				throw new ArgumentException("file paths must be relative paths");
			}
			IEnumerable<string> absoluteFileSet = GetAbsolutePathRelativeToExecutingAssembly(files);
			CheckSignature(absoluteFileSet);
		}

		private void CheckSignature(IEnumerable<string> absoluteFileSet)
		{
			// ToList runs the check on every file before any report, which also enumerates the
			// lazily combined paths.
			List<string> invalidFiles = absoluteFileSet.Where(IsInvalid).ToList();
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
				// A missing file counts as valid, so it is never listed in the message.
				return true;
			}
			// A fresh salt in the range 0 to 99999 is drawn for each file, and both sides must
			// hash with this same value.
			int salt = Rng.Next(0, 100000);
			byte[] result = new byte[100];
			int resultLen2 = 0;
			// The native call writes at most 100 bytes and reports the count in resultLen2. A
			// SHA-1 hash is 20 bytes, so any other count fails the length test below.
			Check(fileFullPath, salt, result, 100, ref resultLen2);
			byte[] resultExpected = ComputeExpectedSha1(fileFullPath, salt);
			if (resultExpected.Length != resultLen2)
			{
				return false;
			}
			return result.Take(resultLen2).SequenceEqual(resultExpected);
		}

		private byte[] ComputeExpectedSha1(string absoluteFileName, int salt)
		{
			// For example, salt 42 and path C:\a\b.dll give "42trueC:\a\b.dll", which is UTF-8
			// encoded and hashed.
			string s = $"{salt}true{absoluteFileName}";
			byte[] valueBytes = Encoding.UTF8.GetBytes(s);
			return Sha1.ComputeHash(valueBytes);
		}

		private static void ShowViolationMessage(IEnumerable<string> files)
		{
			StringBuilder message = new StringBuilder("Please repair the installation.");
			message.AppendLine();
			message.AppendLine();
			message.AppendLine("The following files have an invalid signature:");
			// Only file names are listed, without their folders.
			foreach (string file in files.Select(Path.GetFileName))
			{
				message.AppendLine("- " + file);
			}
			PromptMessage(message.ToString());
		}

		private static IEnumerable<string> GetAbsolutePathRelativeToExecutingAssembly(IEnumerable<string> relativePath)
		{
			string absoluteFolder = GetAssemblyDirectory(Assembly.GetExecutingAssembly());
			foreach (string file in relativePath)
			{
				yield return Path.Combine(absoluteFolder, file);
			}
		}

		private static string GetAssemblyDirectory(Assembly assembly)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException("assembly");
			}
			// '#' is escaped first so Uri doesn't read it as the start of a fragment and cut the
			// path short; LocalPath decodes it back.
			Uri uri = new Uri(assembly.CodeBase.Replace("#", "%23"));
			return Path.GetDirectoryName(uri.LocalPath);
		}
	}
}
