/*
 * Deletes a directory tree on a best-effort basis, returning quietly on a null, empty or blank
 * path, a missing folder or denied access. On any other IOException, such as a file in use, it
 * falls back to deleting the subfolders and then the files one by one, and gives up silently at
 * the first IOException.
 */
using System;
using System.IO;
using System.Security;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public static class DirectoryUtil
    {
        public static void DirectoryTryDelete(string directory)
        {
            if (String.IsNullOrWhiteSpace(directory)) return;

            try
            {
                Directory.Delete(directory, true);
            }
            catch (Exception ex)
            {
                if (ex is DirectoryNotFoundException || ex is UnauthorizedAccessException) return;
                // Any other exception type, such as ArgumentException for a malformed path, is
                // rethrown to the caller.
                if (ex is IOException)
                    TryDeleteContents(directory);
                else
                    throw;
            }
        }

        /// <summary>
        /// The directory itself is left in place. Only IOException is swallowed here, so an
        /// UnauthorizedAccessException from a nested delete reaches the caller.
        /// </summary>
        private static void TryDeleteContents(string directory)
        {
            try
            {
                foreach (var d in Directory.GetDirectories(directory))
                {
                    Directory.Delete(d, true);
                }
                foreach (var f in Directory.GetFiles(directory))
                {
                    File.Delete(f);
                }
            }
            catch (IOException)
            {
                // i'll live with this
            }
        }
    }
}
