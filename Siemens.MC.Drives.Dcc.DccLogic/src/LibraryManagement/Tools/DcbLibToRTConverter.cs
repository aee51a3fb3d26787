/*
 * Turns a block library, given as a .zip file or a directory, into a runtime folder. The source is
 * extracted or copied into a fresh root under the destination. Its SD folder gets one subfolder
 * per language for the renamed acx files, ELF files from the root's top-level folders are copied
 * into SD, and the descriptor XML moves into SD as DCCLIB.XML. SD is finally renamed after the ELF
 * file, and every other entry of the root is removed. Only ConvertAcxDirFormat is public; the
 * private helpers share no instance state and depend on the order in which it calls them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools
{
    /// <summary>
    /// Converts a block library archive or directory into the directory layout used by the runtime.
    /// </summary>
    internal class DcbLibToRTConverter
    {
        /// <summary>
        /// File name prefix that GetAcxFileNameWithoutPrefixAndTCharacter strips before the
        /// language character is read.
        /// </summary>
        private const string s_AcxFilePrefix = "u7ba";
        private const string s_EnglishDirectoryName = "ENG";
        private const string s_GermanDirectoryName = "DEU";
        private const string s_FrenchDirectoryName = "FRA";
        private const string s_ItalianDirectoryName = "ITA";
        private const string s_SpanishDirectoryName = "ESP";
        private const string s_ChineseDirectoryName = "CHS";
        private const string s_LibXmlName = "DCCLIB.XML";
        private const string s_XmlSuffix = ".XML";
        private const string s_ElfSuffix = ".ELF";
        /// <summary>
        /// Folder name that TryToFindSdDirectory compares against after upper-casing, so "sd" or
        /// "Sd" also match.
        /// </summary>
        private const string s_SdDirectory = "SD";

        /// <summary>
        /// Maps the language character of an acx file name to its language directory.
        /// </summary>
        private static Dictionary<char, string> s_LanguageDirectoriesByCharacter = new Dictionary<char, string>
        {
            {'a', s_GermanDirectoryName},
            {'b', s_EnglishDirectoryName},
            {'c', s_FrenchDirectoryName},
            {'d', s_SpanishDirectoryName},
            {'e', s_ItalianDirectoryName},
            {'f', s_ChineseDirectoryName}
        };

        /// <summary>
        /// Returns true with preparedDirectory set to the prepared root, or false with it left
        /// null; several failure paths remove the extracted copy first. For example, source
        /// "LIB.zip" with destination "Out" works in the root "Out\LIB".
        /// </summary>
        public bool ConvertAcxDirFormat(string sourceZipPath, string destinationPath, out string preparedDirectory)
        {
            preparedDirectory = null;
            DirectoryInfo extractedRootDirInfo = null;
            // A path counts as a zip only when it is an existing file whose lower-cased extension
            // is ".zip"; a missing path or another file type returns false at once.
            bool isSourceDirectory = Directory.Exists(sourceZipPath);
            bool isSourceZipFile = File.Exists(sourceZipPath)
                                   && Path.GetExtension(Path.GetFileName(sourceZipPath)
                                       .ToLower(DccConstants.DccCultureInfo)).Equals(".zip");

            if (!isSourceDirectory && !isSourceZipFile)
                return false;

            if (isSourceZipFile)
            {
                // The root is named after the zip file without its extension, and
                // CheckDestinationPath creates or empties it before extraction.
                extractedRootDirInfo = new DirectoryInfo(Path.Combine(destinationPath,
                    Path.GetFileNameWithoutExtension(sourceZipPath)));

                if (!CheckDestinationPath(extractedRootDirInfo))
                    return false;

                if (!ExtractZipFile(sourceZipPath, extractedRootDirInfo.FullName))
                    return false;
            }
            else if (isSourceDirectory)
            {
                // For a directory source, the root takes the source folder's own name and receives
                // a recursive copy of its contents.
                extractedRootDirInfo = new DirectoryInfo(Path.Combine(destinationPath,
                    new DirectoryInfo(sourceZipPath).Name));

                if (!CheckDestinationPath(extractedRootDirInfo))
                    return false;

                Utilities.CopyFilesOfDirectoryRecursively(sourceZipPath, extractedRootDirInfo.FullName, null, null);
            }

            // The descriptor XML and the SD folder are located before any restructuring, so
            // nothing is moved when either is absent.
            string libXmlFileName = GetBlockTypeDescriptorXmlFileName(extractedRootDirInfo);
            if (string.IsNullOrEmpty(libXmlFileName))
                return false;

            DirectoryInfo sdDirInfo = TryToFindSdDirectory(extractedRootDirInfo);
            if (sdDirInfo == null)
                return false;

            string elfFileName = null;
            try
            {
                // Language folders must exist before ChangeAcxFilesFormat moves files into them.
                CreateLanguageDirectories(sdDirInfo.FullName);
                ChangeAcxFilesFormat(sdDirInfo);
                elfFileName = CopyElfToSdDirectory(extractedRootDirInfo, sdDirInfo);

                // Finding no ELF file in any top-level folder counts as failure, and the whole
                // root is removed.
                if (elfFileName == null)
                {
                    DeleteDirectory(extractedRootDirInfo.FullName);
                    return false;
                }

                // The descriptor XML is moved only after acx renaming, because
                // ChangeAcxFilesFormat rewrites every top-level file of SD and would also strip
                // the character at index 8 from "DCCLIB.XML".
                TryToMoveLibXmlToSdDirectory(sdDirInfo, libXmlFileName);
                DeleteEmptyLanguageDirectories(sdDirInfo);
            }
            catch (IOException)
            {
                // Moves and copies onto names that already exist throw IOException; the partial
                // result is removed. Other exception types are not handled here.
                DeleteDirectory(extractedRootDirInfo.FullName);
                return false;
            }

            preparedDirectory = extractedRootDirInfo.FullName;
            // Example: "Out\LIB\mips24\ABC.elf" gives the name "ABC", so SD becomes "Out\LIB\ABC"
            // and holds "MIPS24\ABC.elf".
            string newSdDirectoryPath = Path.Combine(preparedDirectory, elfFileName);
            sdDirInfo.MoveTo(newSdDirectoryPath);
            // Everything in the root except the renamed SD folder is deleted; the root itself
            // stays because it still contains that subfolder.
            DeleteDirectory(extractedRootDirInfo.FullName, new List<string> { elfFileName });

            return true;
        }

        /// <summary>
        /// Extracts each entry below extractedDirectoryPath, clears read-only and sets the creation
        /// time to the entry's last write time; any IOException or UnauthorizedAccessException
        /// deletes the whole folder and returns false.
        /// </summary>
        private bool ExtractZipFile(string zipFileFullName, string extractedDirectoryPath)
        {
            try
            {
                using (ZipArchive archive = ZipFile.Open(zipFileFullName, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string fullDestinationPath = Path.GetFullPath(extractedDirectoryPath);
                        string entryPath = Path.Combine(fullDestinationPath, entry.FullName);

                        // Rejects any entry whose resolved path leaves the destination, for
                        // example a name containing "..\"; the IOException thrown here is handled
                        // by the catch below.
                        if (!Path.GetFullPath(entryPath).StartsWith(fullDestinationPath + Path.DirectorySeparatorChar))
                            throw new IOException("Attempting to extract archive entry outside destination directory!");

                        // Entries whose names end in "/" denote folders and produce no file.
                        if (entry.FullName.EndsWith("/"))
                        {
                            Directory.CreateDirectory(entryPath.Replace("/", "\\"));
                        }
                        else
                        {
                            DateTime lastWriteTime = entry.LastWriteTime.DateTime;
                            FileInfo entryFileInfo = new FileInfo(entryPath);

                            // The parent folder is taken from the text before the last "/" of the
                            // entry path, so a nested entry gets its folder even when the archive
                            // has no separate folder entry for it.
                            if (!entryFileInfo.Directory.Exists)
                                Directory.CreateDirectory(entryPath.Substring(0, entryPath.LastIndexOf("/")));

                            entry.ExtractToFile(entryPath);
                            FileInfo extractedFileInfo = new FileInfo(entryPath);
                            extractedFileInfo.IsReadOnly = false;
                            File.SetCreationTime(entryPath, lastWriteTime);
                        }
                    }
                }
            }
            catch (IOException)
            {
                DeleteDirectory(extractedDirectoryPath);
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                DeleteDirectory(extractedDirectoryPath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the first *.ini file in the root and looks for an XML with the same base name
        /// beside it, e.g. "LIB.ini" gives "LIB.XML". Returns null when there is no ini or no such
        /// XML; subfolders are not searched.
        /// </summary>
        private string GetBlockTypeDescriptorXmlFileName(DirectoryInfo libraryDirectory)
        {
            FileInfo[] iniFiles = libraryDirectory.GetFiles("*.ini");

            if (iniFiles.Any())
            {
                FileInfo libXmlFileInfo = new FileInfo(Path.Combine(iniFiles[0].DirectoryName,
                    Path.GetFileNameWithoutExtension(iniFiles[0].Name) + s_XmlSuffix));

                if (libXmlFileInfo.Exists)
                    return libXmlFileInfo.FullName;
            }

            return null;
        }

        /// <summary>
        /// On failure this deletes the whole root itself, so the caller only has to return false.
        /// </summary>
        private DirectoryInfo TryToFindSdDirectory(DirectoryInfo extractedDirectoryPath)
        {
            foreach (DirectoryInfo directory in extractedDirectoryPath.GetDirectories())
            {
                if (directory.Name.ToUpper(DccConstants.DccCultureInfo).Equals(s_SdDirectory))
                    return directory;
            }

            DeleteDirectory(extractedDirectoryPath.FullName);
            return null;
        }

        /// <summary>
        /// Ensures an existing, empty root: a missing folder is created, a non-empty one is deleted
        /// with its contents and recreated, and an empty one is kept. The listed exceptions yield
        /// false instead of propagating.
        /// </summary>
        private bool CheckDestinationPath(DirectoryInfo extractedRootDirInfo)
        {
            if (!Directory.Exists(extractedRootDirInfo.FullName))
            {
                try
                {
                    Directory.CreateDirectory(extractedRootDirInfo.FullName);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException
                                          || e is PathTooLongException || e is NotSupportedException
                                          || e is DirectoryNotFoundException)
                {
                    return false;
                }
            }
            else if (extractedRootDirInfo.GetDirectories().Length != 0 || extractedRootDirInfo.GetFiles().Length != 0)
            {
                try
                {
                    extractedRootDirInfo.Delete(true);
                    Directory.CreateDirectory(extractedRootDirInfo.FullName);
                }
                catch (Exception e) when (e is IOException || e is DirectoryNotFoundException
                                          || e is UnauthorizedAccessException || e is SecurityException)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes files depth-first, setting attributes to Normal so read-only files can be
        /// removed, and skips subfolders whose names appear in excludedDirectories at any depth. A
        /// folder is removed only when no subfolders remain, so a kept subfolder also keeps all of
        /// its ancestors. A missing path is ignored.
        /// </summary>
        private static void DeleteDirectory(string extractedDirectoryPath, List<string> excludedDirectories = null)
        {
            if (!Directory.Exists(extractedDirectoryPath))
                return;

            DirectoryInfo directoryInfo = new DirectoryInfo(extractedDirectoryPath);

            foreach (DirectoryInfo subDirectory in directoryInfo.GetDirectories())
            {
                if (excludedDirectories == null || !excludedDirectories.Contains(subDirectory.Name))
                    DeleteDirectory(subDirectory.FullName, excludedDirectories);
            }

            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                File.SetAttributes(file.FullName, FileAttributes.Normal);
                File.Delete(file.FullName);
            }

            if (Directory.GetDirectories(extractedDirectoryPath).Length == 0)
                FileSystemUtils.SafeDirectoryDelete(extractedDirectoryPath);
        }

        /// <summary>
        /// Moves the descriptor XML into SD under the fixed name DCCLIB.XML, clears read-only, and
        /// writes back the creation time read before the move.
        /// </summary>
        private void TryToMoveLibXmlToSdDirectory(DirectoryInfo destDirInfo, string originalLibXmlFileName)
        {
            string libXmlFilePath = null;
            FileInfo originalLibXmlFileInfo = new FileInfo(originalLibXmlFileName);

            if (originalLibXmlFileInfo.Exists)
            {
                libXmlFilePath = Path.Combine(destDirInfo.FullName, s_LibXmlName);
                DateTime creationTime = File.GetCreationTime(originalLibXmlFileInfo.FullName);
                File.Move(originalLibXmlFileInfo.FullName, libXmlFilePath);
                ChangeFileWritable(libXmlFilePath);
                File.SetCreationTime(libXmlFilePath, creationTime);
            }
        }

        /// <summary>
        /// Copies every ELF file lying directly in a top-level folder of the root into
        /// SD\&lt;folder name in upper case&gt;. With several ELF files, the name of the last one
        /// copied is returned; null means none was found. Copies do not overwrite, so a name that
        /// already exists throws IOException.
        /// </summary>
        private string CopyElfToSdDirectory(DirectoryInfo rootSourceDir, DirectoryInfo targetRootDir)
        {
            string elfFileName = null;

            foreach (DirectoryInfo sourceDirectory in rootSourceDir.GetDirectories())
            {
                foreach (FileInfo elfFile in sourceDirectory.GetFiles()
                             .Select(file => file)
                             .Where(ext => ext.Extension.ToUpper(DccConstants.DccCultureInfo).Equals(s_ElfSuffix)))
                {
                    DirectoryInfo targetDirectory = new DirectoryInfo(Path.Combine(targetRootDir.FullName,
                        sourceDirectory.Name.ToUpper(DccConstants.DccCultureInfo)));

                    if (!targetDirectory.Exists)
                        targetDirectory.Create();

                    elfFile.CopyTo(Path.Combine(targetDirectory.FullName, elfFile.Name));
                    elfFileName = Path.GetFileNameWithoutExtension(elfFile.Name);
                }
            }

            return elfFileName;
        }

        /// <summary>
        /// Renames each top-level file of SD. After GetAcxFileNameWithoutPrefixAndTCharacter, the
        /// character at index 8 selects a language folder and is removed. Example:
        /// "u7ba12345678tb.acx" becomes "12345678b.acx", 'b' maps to ENG, and the file moves to
        /// "ENG\12345678.acx". An unmapped character is removed too, but the file stays in SD.
        /// Every name must be at least nine characters long at this point.
        /// </summary>
        private void ChangeAcxFilesFormat(DirectoryInfo dirInfo)
        {
            FileInfo[] acxFiles = dirInfo.GetFiles();
            string acxFileName = null;
            string newAcxFileName = null;

            foreach (FileInfo acxFile in acxFiles)
            {
                acxFileName = GetAcxFileNameWithoutPrefixAndTCharacter(acxFile);
                char languageCharacter = acxFileName.ToLower(DccConstants.DccCultureInfo).ElementAt(8);
                newAcxFileName = acxFileName.Remove(8, 1);

                if (s_LanguageDirectoriesByCharacter.Keys.Contains(languageCharacter))
                {
                    string languageDirectory =
                        s_LanguageDirectoriesByCharacter.Single(x => x.Key == languageCharacter).Value;
                    string newFilePath = Path.Combine(acxFile.DirectoryName, languageDirectory, newAcxFileName);
                    // The creation time is read before the move and set again afterwards, so the
                    // renamed file keeps its original value.
                    DateTime creationTime = File.GetCreationTime(acxFile.FullName);
                    File.Move(acxFile.FullName, newFilePath);
                    ChangeFileWritable(newFilePath);
                    File.SetCreationTime(newFilePath, creationTime);
                }
                else
                {
                    string newFilePath = Path.Combine(acxFile.DirectoryName, newAcxFileName);
                    DateTime creationTime = File.GetCreationTime(acxFile.FullName);
                    File.Move(acxFile.FullName, newFilePath);
                    ChangeFileWritable(newFilePath);
                    File.SetCreationTime(newFilePath, creationTime);
                }
            }
        }

        /// <summary>
        /// Checks every SD subfolder and counts only the files directly inside it; a folder without
        /// such files is removed.
        /// </summary>
        private void DeleteEmptyLanguageDirectories(DirectoryInfo sdDirInfo)
        {
            foreach (DirectoryInfo languageDirectory in sdDirInfo.GetDirectories())
            {
                if (languageDirectory.GetFiles().Length == 0)
                    FileSystemUtils.SafeDirectoryDelete(languageDirectory.FullName);
            }
        }

        private void CreateLanguageDirectories(string sdDirectoryPath)
        {
            foreach (string languageDirectory in s_LanguageDirectoriesByCharacter.Values)
            {
                if (!Directory.Exists(Path.Combine(sdDirectoryPath, languageDirectory)))
                    Directory.CreateDirectory(Path.Combine(sdDirectoryPath, languageDirectory));
            }
        }

        /// <summary>
        /// Only names that start with the prefix change: the prefix is removed and, if index 8 of
        /// the remainder is 't', that character is dropped as well. All other names are returned
        /// unchanged.
        /// </summary>
        private string GetAcxFileNameWithoutPrefixAndTCharacter(FileInfo acxFileFullPath)
        {
            string acxFileName = acxFileFullPath.Name;

            if (acxFileName.StartsWith(s_AcxFilePrefix))
            {
                acxFileName = acxFileName.Substring(s_AcxFilePrefix.Length);

                if (acxFileName.ElementAt(8) == 't')
                    acxFileName = acxFileName.Remove(8, 1);
            }

            return acxFileName;
        }

        private void ChangeFileWritable(string fileFullPath)
        {
            FileInfo fileInfo = new FileInfo(fileFullPath);
            fileInfo.IsReadOnly = false;
        }
    }
}
