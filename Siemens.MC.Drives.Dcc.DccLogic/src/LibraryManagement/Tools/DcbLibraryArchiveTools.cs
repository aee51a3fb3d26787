/*
 * Reads library zip archives from a stream through the archiving service and returns matching
 * files as in-memory streams. A path pattern is split at the platform directory separator; its
 * last segment is a file filter, and a "**" segment matches zero or more folder levels. UnzipFile
 * opens the archive again for every pattern. Callers can collect the acx and ELF files for
 * signature checks, or locate the library ini file and then the XML that it names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Archiving;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools
{
    internal static class DcbLibraryArchiveTools
    {
        /// <summary>
        /// Each pattern lists folder segments and ends with a file filter; "SD\**\*.acx" reaches
        /// acx files at any depth below SD.
        /// </summary>
        private static readonly List<string> s_PathPatternsOfFilesToSignatureCheck =
            new List<string>()
            {
                "SD\\**\\*.acx",
                "mips24\\*.elf",
                "ARM946\\*.elf"
            };
        /// <summary>
        /// Lazily yields the matches of the patterns in list order, so nothing is read until
        /// enumeration starts; each stream starts at position 0 and belongs to the caller.
        /// </summary>
        internal static IEnumerable<MemoryStream> StreamFilesToSignatureCheck(this FileStream archiveStream)
        {
            foreach (string filePath in s_PathPatternsOfFilesToSignatureCheck)
                foreach (MemoryStream file in UnzipFile(archiveStream, filePath))
                    yield return file;
        }

        /// <summary>
        /// Returns null, with iniFile null, when no valid ini exists. Otherwise it returns the XML
        /// named by the ini, searched by file name only at the archive root, or null when that file
        /// is absent.
        /// </summary>
        internal static Stream UnzipLibraryZip(Stream archiveStream, out DcbLibraryIniFile iniFile)
        {
            iniFile = GetIniFile(archiveStream);

            if (iniFile is null)
                return null;

            return UnzipSingleFile(archiveStream, Path.GetFileName(iniFile.LibXmlFileName));
        }

        internal static MemoryStream UnzipSingleFile(Stream archiveStream, string fileNamePattern)
        {
            // Only the first match is returned; no match yields null.
            List<MemoryStream> streams = UnzipFile(archiveStream, fileNamePattern);
            if (streams.Count == 0)
            {
                return null;
            }

            return streams[0];
        }

        private static DcbLibraryIniFile GetIniFile(Stream archiveStream)
        {
            // Only ini files at the archive root are tried, and the first one that parses as an
            // ini file is used.
            foreach (MemoryStream file in UnzipFile(archiveStream, "*.ini"))
            {
                DcbLibraryIniFile iniFile = new DcbLibraryIniFile(file);

                if (iniFile.IsIniFile)
                    return iniFile;
            }

            return null;
        }

        /// <summary>
        /// Exceptions recognised by ExceptionHandlerForSQ.IsException produce an empty list, so
        /// callers treat them the same as finding no match.
        /// </summary>
        private static List<MemoryStream> UnzipFile(Stream archiveStream, string filePath)
        {
            var proxyStream = new StreamBasedArchiveInfo(archiveStream, ArchiveFormat.Zip);

            try
            {
                List<MemoryStream> streams = new List<MemoryStream>();

                IDirectory archiveDirectory = ArchivingServiceFacade.ArchivingService.OpenRead(proxyStream);
                if (archiveDirectory is not null)
                {
                    IDirectory root = archiveDirectory;
                    var pathSeparata = filePath.Split(new[] { Path.DirectorySeparatorChar });
                    foreach (IFile file in GetAllFilesMatchingPattern(root, pathSeparata))
                    {
                        if (file is not null)
                            streams.Add(ConvertFileToStream(file));
                    }
                }

                return streams;
            }
            catch (System.Exception e) when (Siemens.MC.Drives.Dcc.Common.Utilities.ExceptionHandlerForSQ.IsException(e))
            {
                return new List<MemoryStream>();
            }
        }

        private static MemoryStream ConvertFileToStream(IFile file)
        {
            using (Stream fileStream = file.OpenRead())
            {
                var memoryStream = new MemoryStream();
                fileStream.CopyTo(memoryStream);
                memoryStream.Position = 0;
                return memoryStream;
            }
        }

        /// <summary>
        /// Trace for [SD, **, *.acx]: at the root, folders matching SD are entered with [**,
        /// *.acx]. There "**" first searches the current folder with [*.acx], then passes "**"
        /// itself as the folder filter and keeps [**, *.acx], so each subfolder returned is
        /// searched by the same rule.
        /// </summary>
        private static IEnumerable<IFile> GetAllFilesMatchingPattern(IDirectory currentDirectory,
            IEnumerable<string> pathSeparata)
        {
            var currentPathSeparatum = pathSeparata.First();
            var nextLevelPathSeparata = pathSeparata.Skip(1);

            if (!nextLevelPathSeparata.Any())
            {
                foreach (IFile file in currentDirectory.GetFiles(currentPathSeparatum))
                {
                    yield return file;
                }

                yield break;
            }

            if (currentPathSeparatum.Equals("**"))
            {
                foreach (IFile file in GetAllFilesMatchingPattern(currentDirectory, nextLevelPathSeparata))
                {
                    yield return file;
                }

                nextLevelPathSeparata = pathSeparata;
            }

            foreach (IDirectory subDirectory in currentDirectory.GetDirectories(currentPathSeparatum))
            {
                foreach (IFile file in GetAllFilesMatchingPattern(subDirectory, nextLevelPathSeparata))
                {
                    yield return file;
                }
            }
        }
    }
}
