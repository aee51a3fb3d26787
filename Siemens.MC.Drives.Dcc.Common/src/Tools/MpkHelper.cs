using System;
using System.Collections.Generic;
using System.IO;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    public static class MpkHelper
    {
        /// <summary>
        /// Decrypt the mpk file at corresponding folder
        /// </summary>
        /// <param name="absoluteMpkFilePath">The mpk file which needs decrypting</param>
        /// <param name="tempFolder">The decrypting temporarily generated folder</param>
        public static void DecryptMpkToDirectory(string absoluteMpkFilePath,
            string tempFolder)
        {
            // Each package entry becomes one file under tempFolder, and an existing file of the
            // same name is overwritten. WriteAllBytes does not create missing subfolders named in
            // an entry.
            Dictionary<string, byte[]> itemNameToContent;
            DecryptionHelper.DecryptPackageToDirectory(absoluteMpkFilePath, out itemNameToContent);
            foreach (var itemNameContentPair in itemNameToContent)
            {
                var itemName = GetPathInsideFolder(tempFolder, itemNameContentPair.Key);
                var content = itemNameContentPair.Value;
                File.WriteAllBytes(itemName, content);
            }
        }

        /// <summary>
        /// Resolves itemName under folder and throws for names that resolve outside it, such as
        /// "..\x.xml" or an absolute path. A null or empty folder means the current directory.
        /// </summary>
        private static string GetPathInsideFolder(string folder, string itemName)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder from passing the prefix test. For
            // example, "C:\tmp" would otherwise accept "C:\tmp2\a.xml".
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(Path.Combine(baseFull, itemName));
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Package item '" + itemName + "' lies outside the target folder.");
            }
            return fullPath;
        }

        /// <summary>
        /// Given a relative path within the mpk, e.g. object/xxx.xml, get its decrypted content
        /// </summary>
        /// <param name="relativeFileInMpk">The path of the mpk</param>
        public static byte[] GetContent(string relativeFileInMpk)
        {
            Dictionary<string, byte[]> itemNameToContent;
            DecryptionHelper.Decrypt(relativeFileInMpk, out itemNameToContent);
            // Throws KeyNotFoundException when the decrypted result has no entry under exactly
            // this name.
            return itemNameToContent[relativeFileInMpk];
        }
    }
}
