/*
 * Installs a library's help files into the project's documentation folders. CreateDcbStudioHelp
 * first creates UserFiles\UserDocumentation\<culture>\<Screens, Function Blocks, Library types>
 * for six cultures. It then unzips the library into a temporary folder and finds the help folders
 * there. Each help folder whose path contains a help_* key is mapped to a culture. Its XML files
 * are transformed with its XSL into htm pages in Library types, its files other than .xsl and .xml
 * are copied there, and the Library types contents are then copied on to Function Blocks. Htm
 * files named like a PDF of the help folder get a "_" prefix in both targets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Xsl;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools
{
    /// <summary>
    /// Provides method for creating library help files.
    /// </summary>
    internal static class DcbLibraryHelpCreator
    {
        /// <summary>
        /// Maps library folder suffix to designated language.
        /// </summary>
        private static Dictionary<string, string> s_LanguageFolderPairs = new Dictionary<string, string>
        {
            {"help_a", "de-DE"},
            {"help_b", "en-US"},
            {"help_c", "fr-FR"},
            {"help_d", "es-ES"},
            {"help_e", "it-IT"},
            {"help_k", "zh-CN"}
        };

        private const string s_LibraryTypesFolderName = "Library types";
        private const string s_FunctionBlocksFolderName = "Function Blocks";
        private const string s_ScreensFolderName = "Screens";

        /// <summary>
        /// Temporary folders are removed only after every transform and copy has finished, because
        /// the help folders lie inside the unzipped copy.
        /// </summary>
        internal static void CreateDcbStudioHelp(IWorkingContext workingContext, string libraryZipPath)
        {
            var projectLanguageDirectories = PrepareProjectDirectories(workingContext);
            XmlTransformator(GetHelpDirectories(Utilities.UnzipToTempFolder(zipFilePath: libraryZipPath)),
                projectLanguageDirectories);
            Utilities.DeleteTempFolders();
        }

        /// <summary>
        /// Gets directories with "**help_*" regardless of "_" added to end of zip file name when added to library
        /// </summary>
        /// <param name="libDirectory">given library zip directory</param>
        private static string[] GetHelpDirectories(string libDirectory)
        {
            // Exactly one "*help*" match is treated as an enclosing folder (for example one whose
            // name gained a trailing "_") and is searched again; if that search finds nothing, the
            // single match itself is returned. Zero or several matches end the descent and are
            // returned as they are.
            string[] helpDirectories = Directory.GetDirectories(libDirectory, "*help*");

            if (helpDirectories.Length == 1)
            {
                string[] innerHelpDirectories = GetHelpDirectories(helpDirectories[0]);
                if (innerHelpDirectories.Length > 0)
                    helpDirectories = innerHelpDirectories;
            }

            return helpDirectories;
        }

        private static void XmlTransformator(string[] helpDirectories, List<string> languageDirectories)
        {
            foreach (string helpDirectory in helpDirectories)
            {
                // The culture is found by substring, so a help_* key anywhere in the full path
                // counts, and the first matching map entry wins; a default pair with a null key
                // means nothing matched and the folder is skipped.
                var languagePair =
                    s_LanguageFolderPairs.FirstOrDefault(x => helpDirectory.Contains(x.Key));

                if (default(KeyValuePair<string, string>).Equals(languagePair))
                    continue;

                var xmlFiles = GetXmlFiles(helpDirectory);
                var pdfFileNames = GetPdfFileNames(helpDirectory);

                // A folder with neither XML nor PDF files is skipped, even if it contains other
                // files.
                if (xmlFiles.Length == 0 && pdfFileNames.Length == 0)
                    continue;

                // PrepareProjectDirectories creates folders for every culture in the map, so this
                // lookup finds the culture's Library types folder.
                var libraryTypesDirectory =
                    languageDirectories.FirstOrDefault(x => x.Contains(languagePair.Value)
                                                            && x.Contains(s_LibraryTypesFolderName));

                GenerateHtmFiles(helpDirectory, xmlFiles, libraryTypesDirectory);

                var functionBlocksDirectory =
                    languageDirectories.FirstOrDefault(x => x.Contains(languagePair.Value)
                                                            && x.Contains(s_FunctionBlocksFolderName));

                string libraryTypesDirectoryIn = libraryTypesDirectory;

                // Library types must be filled first, because the second copy uses it as its
                // source; Function Blocks then receives the generated htm pages and the copied
                // help files, without the XML or XSL sources.
                CopyHelpFiles(pdfFileNames, helpDirectory, libraryTypesDirectoryIn,
                    x => !x.EndsWith(".xsl") && !x.EndsWith(".xml"));

                CopyHelpFiles(pdfFileNames, libraryTypesDirectoryIn, functionBlocksDirectory);
            }
        }

        /// <summary>
        /// Uses the first XSL file of the help folder; with no XSL or no XML, nothing is generated.
        /// Each XML yields one htm page named after the value of its root's first child element.
        /// </summary>
        private static void GenerateHtmFiles(string helpDirectory, string[] xmlFileNames, string languageDirectory)
        {
            string xslFileName = GetDccXslFile(helpDirectory);

            if (string.IsNullOrEmpty(xslFileName) || xmlFileNames.Length == 0)
                return;

            var xslt = new XslCompiledTransform();
            xslt.Load(xslFileName);
            foreach (string xmlFilePath in xmlFileNames)
            {
                // A name that would resolve outside the target folder gives null, and that XML is
                // skipped.
                string htmFilePath = GetNewFileWithProjectPath(xmlFilePath, languageDirectory);
                if (htmFilePath == null)
                    continue;

                xslt.Transform(xmlFilePath, htmFilePath);
            }
        }

        private static void CopyHelpFiles(string[] pdfFileNames, string sourceDirectory, string destinationDirectory,
            Func<string, bool>? predicate = null)
        {
            CopyDirectoryContents(sourceDirectory, destinationDirectory, predicate);

            RenameHtmFiles(pdfFileNames, destinationDirectory);
        }

        /// <summary>
        /// For each PDF base name, e.g. "Guide", an existing "Guide.htm" is moved to "_Guide.htm",
        /// replacing any file already there.
        /// </summary>
        private static void RenameHtmFiles(string[] pdfFileNames, string path)
        {
            path = path + Path.DirectorySeparatorChar;

            foreach (var pdfFileNameWithoutExtension in pdfFileNames)
            {
                string protectedHtmFilePath = path + pdfFileNameWithoutExtension + ".htm";
                if (File.Exists(protectedHtmFilePath))
                {
                    string htmFilePath = path + "_" + pdfFileNameWithoutExtension + ".htm";

                    if (File.Exists(htmFilePath))
                    {
                        File.Delete(htmFilePath);
                    }

                    File.Move(protectedHtmFilePath, htmFilePath);
                }
            }
        }

        private static string GetDccXslFile(string helpDirectory)
        {
            string[] xslFiles = Directory.GetFiles(helpDirectory, "*.xsl");
            return xslFiles.FirstOrDefault();
        }

        private static string[] GetXmlFiles(string directory)
        {
            return Directory.GetFiles(directory, "*.xml");
        }

        /// <summary>
        /// Example: target "Library types" with name "FB1" gives "Library types\FB1.htm", while
        /// "..\FB1" resolves outside the folder and returns null. The comparison ignores case and
        /// ends in a separator, so a sibling folder sharing the prefix does not pass.
        /// </summary>
        private static string GetNewFileWithProjectPath(string xmlFilePath, string newPath)
        {
            string nameFromXml = GetNameFromXml(xmlFilePath);
            string newFilePath = Path.Combine(newPath, nameFromXml + ".htm");

            string baseDirectory = Path.GetFullPath(newPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(newFilePath).StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
                return null;

            return newFilePath;
        }

        /// <summary>
        /// Expects the root to have at least one child element; Value is the concatenated text of
        /// that element.
        /// </summary>
        private static string GetNameFromXml(string xmlPath)
        {
            XDocument source = XDocument.Load(xmlPath);
            var libraryName = source.Root.Elements().FirstOrDefault();

            return libraryName.Value;
        }

        private static string[] GetPdfFileNames(string directory)
        {
            return Directory.GetFiles(directory, "*.pdf").Select(Path.GetFileNameWithoutExtension).ToArray();
        }

        /// <summary>
        /// Returns 18 paths, the three folder names under each of the six cultures, in culture
        /// order, and creates any folders that are missing.
        /// </summary>
        private static List<string> PrepareProjectDirectories(IWorkingContext workingContext)
        {
            string projectDirectory = Utilities.GetProjectDirectory(workingContext);
            List<string> languageDirectories = new List<string>();
            var languagePrefixes = s_LanguageFolderPairs.Values.ToList();

            List<string> helpFileDirectories = new List<string>
            {
                s_ScreensFolderName,
                s_FunctionBlocksFolderName,
                s_LibraryTypesFolderName
            };

            foreach (var languagePrefix in languagePrefixes)
            {
                foreach (string directoryName in helpFileDirectories)
                {
                    var path = Path.Combine(projectDirectory, "UserFiles", "UserDocumentation", languagePrefix,
                        directoryName);

                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);

                    languageDirectories.Add(path);
                }
            }

            return languageDirectories;
        }


        /// <summary>
        /// Copies only the top-level files and overwrites existing ones; the optional predicate
        /// filters by full path.
        /// </summary>
        private static void CopyDirectoryContents(string sourceDirectory, string destinationDirectory,
            Func<string, bool>? predicate = null)
        {
            string[] sourceFiles = predicate == null
                ? Directory.GetFiles(sourceDirectory)
                : Directory.GetFiles(sourceDirectory).Where(predicate).ToArray();

            if (sourceFiles == null) return;

            foreach (string sourceFileFullPath in sourceFiles)
            {
                FileInfo sourceFileInfo = new FileInfo(sourceFileFullPath);
                string destinationFilePath = Path.Combine(destinationDirectory, sourceFileInfo.Name);
                File.Copy(sourceFileFullPath, destinationFilePath, true);
            }
        }
    }
}
