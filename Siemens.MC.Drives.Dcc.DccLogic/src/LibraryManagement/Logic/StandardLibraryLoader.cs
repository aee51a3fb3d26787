/*
 * Finds an installed standard block library under the system library root and loads it into a
 * StandardLibraryHolder. Library folders are sorted by name and searched from the last one down
 * for a folder matching the requested version prefix that holds a DCC folder two levels deep; the
 * Extras folder below it is the load source. Loading copies that library folder to a random temp
 * directory, decrypts the copies, validates the block type XML against the schema files, reads
 * versions from the matching ini file, takes an application name from an ELF file and parses the
 * XML plus any per-language text tables. Most missing pieces make the loader return null.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Ydb;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    internal static class StandardLibraryLoader
    {
        /// <summary>
        /// Schema paths, made absolute by ExtendPathWithTiaDirectory, against which the library XML
        /// must validate.
        /// </summary>
        private static List<string> s_DcbLibSchemaFiles = new List<string>()
            {
                "Data\\FunctionCharts\\Targets\\SinamicsTarget\\Private\\schemas\\types.xsd",
                "Data\\FunctionCharts\\Targets\\SinamicsTarget\\Private\\schemas\\dcb_rt_library.xsd",
            };

        /// <summary>
        /// Subfolders of the library folder that are left out when it is copied to temp.
        /// </summary>
        private static List<string> fileOrDirectoryBlackList = new List<string>()
            {
                Path.Combine("Extras", "bmp"),
                Path.Combine("Extras", "help"),
                Path.Combine("Extras", "icon"),
            };

        private const string s_SdFileName = "SD000000.ACX";

        /// <summary>
        /// Processor folder names tried in this order when looking for the ELF file; the first one
        /// present wins.
        /// </summary>
        private static List<string> relevantElfDirectories = new List<string>()
            {
                "mips24",
                "cortexr7",
            };

        /// <summary>
        /// Folders whose name starts with this are temporary libraries; they are either skipped or
        /// matched with this prefix plus the requested version.
        /// </summary>
        private const string s_TempLibraryPrefix = "V9";
        private const string s_UpperDirectory = "..";
        private const string s_ElfFile = "*.elf";

        /// <summary>
        /// This method reads from the package repository and searches for the library which has the given version prefix.
        /// </summary>
        /// <param name="libraryVersionPrefix">The version prefix can be "V5", "V4" or empty
        ///                               Empty means the latest version</param>
        /// <param name="skipTempLibrary">V9xxx which created with creation wizard</param>
        /// <returns></returns>
        internal static DirectoryInfo GetDirectoryToLatestLibrary(string libraryVersionPrefix = "5", bool skipTempLibrary = true)
        {
            // Null when the library root does not exist and empty when it has no subfolders; both
            // end in a null result.
            SortedList<string, DirectoryInfo> librariesDirectoryList = GetDirectoriesOfInstalledLibraries();
            if (librariesDirectoryList != null && librariesDirectoryList.Count > 0)
            {
                // Walking from the end tries folder names in descending sort order, so the
                // last-sorting matching folder is returned.
                for (int i = librariesDirectoryList.Count - 1; i >= 0; i--)
                {
                    string versionPrefix = "V";
                    var libVersionDirectory = librariesDirectoryList.Values[i];
                    if (libVersionDirectory.Name.StartsWith(s_TempLibraryPrefix, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (skipTempLibrary)
                        {
                            continue;
                        }
                        versionPrefix = s_TempLibraryPrefix;
                    }
                    // Example: prefix "5" gives "V5" for normal folders and "V95" for temp
                    // folders; an empty prefix accepts any folder starting with V, or V9 for temp
                    // ones.
                    if (!String.IsNullOrEmpty(libraryVersionPrefix))
                    {
                        versionPrefix += libraryVersionPrefix;
                    }
                    if (libVersionDirectory.Name.StartsWith(versionPrefix, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Only the first subfolder is descended into; among its subfolders the one
                        // named DCC, ignoring case, is the result.
                        var taCalAppDirectory = libVersionDirectory.GetDirectories();
                        if (taCalAppDirectory.Length > 0)
                        {
                            var dccDirectory = taCalAppDirectory[0].GetDirectories();
                            if (dccDirectory.Length > 0)
                            {
                                DirectoryInfo[] dirs = Enumerable.Select(dccDirectory, dir => dir).ToArray();
                                var dccDir = Enumerable.FirstOrDefault(dirs, dir => dir.Name.ToUpper(DccConstants.DccCultureInfo).Equals("DCC"));
                                if (dccDir != null)
                                {
                                    return dccDir;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        internal static StandardLibraryHolder LoadStandardLibrary(string path)
        {
            // The path is a library folder of the kind GetDirectoryToLatestLibrary returns; its
            // Extras subfolder is loaded.
            return LoadStandardLibrary(GetExtrasDirectory(new DirectoryInfo(path)));
        }

        /// <summary>
        /// This method reads from the package repository and searches for the latest library.
        /// This can be a temporary library for unit tests.
        /// </summary>
        /// <returns>loaded dcb standard library from xmlFile and ini file</returns>
        internal static StandardLibraryHolder LoadStandardLibrary()
        {
            // Uses the defaults of GetDirectoryToLatestLibrary, so the last-sorting V5 folder is
            // taken and temp libraries are skipped.
            return LoadStandardLibrary(GetExtrasDirectoryToLatestLibrary());
        }

        internal static StandardLibraryHolder LoadStandardLibrary(DirectoryInfo extrasFolderPath)
        {
            // Null when no matching library is installed or it has no Extras folder.
            if (extrasFolderPath == null)
            {
                return null;
            }

            // create temp folder to use the preproduced stuff without touching original files
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The parent of Extras is what gets copied, so this points at the copied Extras
            // folder, from which all later files are read.
            var destFolderPath = new DirectoryInfo(Path.Combine(tempDirectory, "Extras"));

            // copy the lib files folder to temp
            Utilities.CopyFilesOfDirectoryRecursively(extrasFolderPath.Parent.FullName, tempDirectory, false, fileOrDirectoryBlackList);

            // decrypt all copied files
            LibraryHelpers.DecryptFilesInDirectory(tempDirectory);

            string xmlFileName = LibraryHelpers.GetBlockTypeDescriptionXmlFileName(destFolderPath);
            if (String.IsNullOrEmpty(xmlFileName))
            {
                return null;
            }
            // The ini file shares the XML's folder and base name, e.g. Extras\lib.xml gives
            // Extras\lib.ini.
            var iniFile = new FileInfo(Path.ChangeExtension(xmlFileName, "ini"));
            if (iniFile == null)
            {
                return null;
            }

            var xmlValidator = new XmlValidator();
            Stream newFile = new MemoryStream(File.ReadAllBytes(xmlFileName));
            // Validation runs on an in-memory copy of the XML; a failure ends the load with null.
            if (!xmlValidator.ValidateXml(newFile, s_DcbLibSchemaFiles.ExtendPathWithTiaDirectory()))
            {
                return null;
            }

            // The ini versions are only used by the parser when no application descriptor is found
            // next to the library.
            var ini = new DcbLibraryIniFile(iniFile.Open(FileMode.Open));

            FileInfo elfFile = new FileInfo(GetElfFilePath(destFolderPath));
            // Cuts the four-character extension, e.g. abc.elf becomes abc and then ABC.
            string oaName = elfFile.Name.Remove(elfFile.Name.Length - 4);

            // convert oaName string to Upper string
            oaName = oaName.ToUpperInvariant();

            StandardLibraryHolder holder = ParseDcbLibFormXml(xmlFileName, ini.MajorVersion, ini.MinorVersion, oaName);
            // Records the original Extras folder, not the temp copy that is deleted next.
            holder.Library.ExtrasFolderPath = extrasFolderPath.FullName;

            // clean tempDirectory
            Directory.Delete(tempDirectory, true);

            return holder;
        }

        /// <summary>
        /// Keyed by folder name; names are unique within one parent, so Add does not meet a
        /// duplicate key.
        /// </summary>
        private static SortedList<string, DirectoryInfo> GetDirectoriesOfInstalledLibraries()
        {
            SortedList<string, DirectoryInfo> installedLibraries = new SortedList<string, DirectoryInfo>();
            DirectoryInfo folderOfLibs = LibraryHelpers.GetSystemRootDirectoryOfLibraryFiles();
            if (folderOfLibs.Exists)
            {
                foreach (DirectoryInfo directory in folderOfLibs.GetDirectories())
                {
                    installedLibraries.Add(directory.Name, directory);
                }
            }
            else
            {
                return null;
            }
            return installedLibraries;
        }

        private static DirectoryInfo GetExtrasDirectoryToLatestLibrary()
        {
            return GetExtrasDirectory(GetDirectoryToLatestLibrary());
        }

        private static DirectoryInfo GetExtrasDirectory(DirectoryInfo directoryInfo)
        {
            if (directoryInfo == null)
            {
                return null;
            }
            // Takes the first subfolder named Extras, or null when there is none.
            var extrasDictories = directoryInfo.GetDirectories("Extras");
            if (extrasDictories.Length == 0)
            {
                return null;
            }
            return extrasDictories[0];
        }

        /// <summary>
        /// The parser is driven by the application descriptor in SD000000.ACX when that file yields
        /// one, otherwise by the ini versions and the ELF name. Text tables are then added for each
        /// supported language suffix whose file exists, but only when the library has at least one
        /// folder.
        /// </summary>
        private static StandardLibraryHolder ParseDcbLibFormXml(string xmlLibFilePath, byte majorVersion, byte minorVersion, string oaName)
        {
            Argument.VerifyStringNotNullAndNotEmpty(xmlLibFilePath, "xmlLibFilePath");

            // Figure out where the SD000000.ACX file can be found in relation to the XML file

            var libName = Path.GetFileNameWithoutExtension(xmlLibFilePath);

            // Example: Extras\lib.xml resolves to SD000000.ACX in the folder above Extras.
            var sdFilePath = Path.Combine(new DirectoryInfo(Path.GetDirectoryName(xmlLibFilePath)).Parent.FullName, s_SdFileName);
            string toolTipFile = null;

            // The tooltip zip is looked for relative to the process's current directory, and only
            // for libraries whose name starts with the given prefix.
            if (libName.StartsWith("dcblibV3_1_sinamics") && File.Exists(@"..\Help\en-US\" + "CTSDRBausteintooltips" + "enUS.zip"))
            {
                toolTipFile = "CTSDRBausteintooltips";
            }

            using (FileStream fstream = File.Open(xmlLibFilePath, FileMode.Open, FileAccess.Read))
            {
                DccOaApplicationDescriptor oa = DccOaApplicationDescriptor.LoadFromSDAcx(sdFilePath);
                IDcbLibraryParser parser;
                if (oa != null)
                {
                    parser = new DcbLibraryParser(fstream, true, oa);
                }
                else
                {
                    parser = new DcbLibraryParser(fstream, true, majorVersion, minorVersion, oaName);
                }

                var dcbLibrary = parser.DcbLibrary;
                if (dcbLibrary != null && dcbLibrary.DcbFolders != null && dcbLibrary.DcbFolders.Count > 0)
                {
                    foreach (var languageSuffix in DcbTextTable.SupportedLanguageSuffixes)
                    {
                        // Example: lib.xml with a suffix S is looked up as libS.xml in the same
                        // folder.
                        string xmlFileName = Path.Combine(Path.GetDirectoryName(xmlLibFilePath), Path.GetFileNameWithoutExtension(xmlLibFilePath)) + languageSuffix + ".xml";
                        if (File.Exists(xmlFileName))
                        {
                            var dict = DcbTextTableReader.LoadTextTable(new MemoryStream(File.ReadAllBytes(xmlFileName)));
                            dcbLibrary.DcbTextTable.AddTextTable(languageSuffix, dict);
                        }
                    }
                }

                return new StandardLibraryHolder(dcbLibrary, toolTipFile);
            }
        }

        /// <summary>
        /// Lowercases the sibling folders of Extras, and for the first name in
        /// relevantElfDirectories contained in any of those paths returns the first *.elf file in
        /// the folder of that name. Returns an empty string when no listed name matches, and null
        /// when the matched folder has no ELF file.
        /// </summary>
        private static string GetElfFilePath(DirectoryInfo destFolderPath)
        {
            string krisFile = "";
            IEnumerable<string> subDirs = Enumerable.Select(Directory.GetDirectories(Path.Combine(destFolderPath.FullName, s_UpperDirectory)), t => t.ToLowerInvariant());

            foreach (string possibleElfDirectory in relevantElfDirectories)
            {
                if (Enumerable.Any(subDirs, t => t.Contains(possibleElfDirectory)))
                {
                    krisFile = Enumerable.FirstOrDefault(Directory.GetFiles(Path.Combine(destFolderPath.FullName, s_UpperDirectory, possibleElfDirectory), s_ElfFile, SearchOption.TopDirectoryOnly));
                    return krisFile;
                }
            }

            return krisFile;
        }
    } // end of class StandardLibraryLoader
}
