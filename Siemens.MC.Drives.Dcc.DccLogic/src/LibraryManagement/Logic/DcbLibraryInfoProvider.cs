/*
 * Works out which block libraries a drive object uses and prepares their runtime files for
 * download. GetDcbLibrariesInfo starts with the standard library. It then adds each stored library
 * that has an instantiated block type on this drive, and then the libraries named by
 * know-how-protected charts. PrepareDcbLibrariesForDownload copies the standard library's runtime
 * files into a randomly named folder and converts each requested stored library zip into a runtime
 * directory, returning a map from library name to directory. A static flag shared by all instances
 * chooses which dcc.elf path goes into the standard library's copy filter, and extra download
 * content comes from a service found through the boundary component factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using Siemens.Automation.CommonServices;
using Utilities = Siemens.MC.Drives.Dcc.Common.Tools.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    internal class DcbLibraryInfoProvider : AbstractDlcBase, IDcbLibraryInfoProvider, IDcbLibraryDownloadExtender
    {
        /// <summary>
        /// Shared by every instance and false until InvertHostElfDownloadActivated flips it; only
        /// CollectStandardLibRtRelevantFiles reads it, so it must be set before download
        /// preparation starts.
        /// </summary>
        private static bool s_HostElfDownloadActivated;

        /// <summary>
        /// Returns a map keyed by library Guid, so each library appears at most once.
        /// </summary>
        public IDictionary<Guid, DccOaApplicationDescriptor> GetDcbLibrariesInfo(ICoreObject driveObject)
        {
            IDictionary<Guid, DccOaApplicationDescriptor> libraryInfos = new Dictionary<Guid, DccOaApplicationDescriptor>();

            UDriveObject uDriveObject = new UDriveObject(driveObject);
            IDomainObject resourceData = uDriveObject.GetResourceData(this.WorkingContext);
            ICoreObject dcbBlockContainer = uDriveObject.UDevice.MainNonProgramableTarget.DcbBlockContainer;

            StandardLibraryHolder standardLibraryHolder = StandardDcbLibraryProvider.GetStandardLibrary(WorkingContext, uDriveObject);
            // The standard library is added before any check on resource data or the block
            // container, so the result is never empty; the dictionary is still empty here, so this
            // Add cannot collide.
            libraryInfos.Add(standardLibraryHolder.Library.OaDescriptor.Guid, standardLibraryHolder.Library.OaDescriptor);

            // Without resource data or a block container, stored libraries are skipped;
            // know-how-protected chart libraries still need resource data below.
            if (resourceData != null && dcbBlockContainer != null)
            {
                using (ICoreObjectCollection dcbBlockTypeObjects = dcbBlockContainer.GetLinkedObjects(DcbBlockTypeContainerData.DcbBlockTypes))
                {
                    foreach (ICoreObject dcbBlockTypeObject in dcbBlockTypeObjects)
                    {
                        ICoreObject dcbLibraryVersionObject = LibraryHelpers.GetDcbLibraryVersionObject(dcbBlockTypeObject);
                        if (dcbLibraryVersionObject != null)
                        {
                            ULibrary uLibrary = new ULibrary(dcbLibraryVersionObject);

                            // Skipping Guids already present keeps later Add calls from throwing
                            // on a duplicate key when several block types come from the same
                            // library.
                            if (!libraryInfos.ContainsKey(uLibrary.OaDescriptor.Guid))
                            {
                                using (ICoreObjectCollection targetObjects = dcbBlockTypeObject.GetLinkedObjects(ExternalObjectData.LinkableObjects))
                                {
                                    foreach (ICoreObject targetObject in targetObjects)
                                    {
                                        IDomainObject domainObject = Utilities.MapToDomainObject(targetObject);
                                        ICoreObject targetDriveObject = Utilities.LoadFunctionChartsFrame(WorkingContext).GetTarget(domainObject);
                                        UBlockType uBlockType = new UBlockType(domainObject);

                                        // A library counts only if a linked block type targets
                                        // this very drive object, compared by reference, and is
                                        // instantiated; the break stops after the first such
                                        // match.
                                        if (targetDriveObject == driveObject && uBlockType.IsInstanciated)
                                        {
                                            libraryInfos.Add(uLibrary.OaDescriptor.Guid, uLibrary.OaDescriptor);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
         
            // Chart libraries come last and are only added for Guids not already collected.
            if (resourceData != null)
            {
                CollectKhpChartsLibrariesInfo(resourceData, libraryInfos);
            }

            return libraryInfos;
        }

        public IDictionary<string,string> PrepareDcbLibrariesForDownload(ICoreObject driveObject, IList<Guid> libraryGuids, string destinationDirectory)
        {
            ArgumentForSQ.VerifyNotNull(libraryGuids, "libraryGuids");

            IDictionary<string, string> dcbLibrariesPath = new Dictionary<string, string>();

            // An empty Guid list returns an empty map without touching the drive object.
            if (libraryGuids == null || libraryGuids.Count == 0)
            {
                return dcbLibrariesPath;
            }

            UDriveObject uDriveObject = new UDriveObject(driveObject);
            UChartContainer resource = uDriveObject.GetUResource(this.WorkingContext);
            // If the resource or its catalog is missing, the standard library is skipped but
            // requested stored libraries are still collected below.
            DcbTypeCatalog dcbTypeCatalog = resource?.DcbTypeCatalog;

            // The standard library is prepared only when its own Guid is among the requested ones.
            if (dcbTypeCatalog != null && libraryGuids.Contains(dcbTypeCatalog.StandardLibrary.OaDescriptor.Guid))
            {
                string standardLibRtRelevantFileCollection = CollectStandardLibRtRelevantFiles(StandardDcbLibraryProvider.GetInstallPathForStandardLibrary(dcbTypeCatalog.StandardLibraryHolder), destinationDirectory);
                if (standardLibRtRelevantFileCollection != null)
                {
                    // Do not download IL blocks in case of SD-Client
                    if (IsSinamicsIntegratedForWelratorDC(driveObject) == true)
                    {
                        // Runs on the copied folder, so the installed standard library is left
                        // untouched.
                        KeepOnlySDCRelevantFiles(standardLibRtRelevantFileCollection);
                    }

                    // Add the calculated standard library ART formatted directory
                    dcbLibrariesPath.Add(dcbTypeCatalog.StandardLibrary.OaDescriptor.DisplayName, standardLibRtRelevantFileCollection);
                }
            }

            // Stored libraries use their stored library name as the key; a name equal to the
            // standard library's display name would make Add throw.
            CollectStudioLibRtRelevantFiles(driveObject, libraryGuids, destinationDirectory, ref dcbLibrariesPath);

            return dcbLibrariesPath;
        }

        //Iterates over all library miniRTs done for DC. Deletes all files not needed by Sinamics-Integrated.
        private void KeepOnlySDCRelevantFiles(string standardLibraryPath)
        {
            // Each id below selects a group of .acx files that is deleted from the copied standard
            // library.
            List<uint> sdcProtocolIds = new List<uint>();
            sdcProtocolIds.Add(1);
            sdcProtocolIds.Add(6);
            sdcProtocolIds.Add(13);
            sdcProtocolIds.Add(17);
            sdcProtocolIds.Add(22);
            sdcProtocolIds.Add(35);
            sdcProtocolIds.Add(70);

            foreach (uint protocolId in sdcProtocolIds)
            {
                // The id is zero-padded to three digits after five single-character wildcards, so
                // id 6 gives "?????006.acx" and id 70 gives "?????070.acx".
                string filter = "?????" + protocolId.ToString("000") + ".acx";

                FileSystemUtils.DeleteFilesRecursive(standardLibraryPath, filter);
            }
        }

        private bool IsSinamicsIntegratedForWelratorDC(ICoreObject driveObject)
        {
            UDriveObject uDriveObject = new UDriveObject(driveObject);
            return uDriveObject.UDevice.MainNonProgramableTarget.IsSinamicsIntegratedForWelratorDc(this.WorkingContext);
        }

	    public IDictionary<string,string> ExtendDcbLibDownload(ICoreObject driveObject, string destinationDirectory, IList<IDccOaSdInfo> oasThatWillBeDeleted, IDictionary<String, String> allDcbLibThatWillBeDownloaded)
	    {
            ArgumentForSQ.VerifyNotNull(allDcbLibThatWillBeDownloaded, "allDcbLibThatWillBeDownloaded");

            // Returns null when the factory offers no IDcbLibDownloadExtension; otherwise the
            // extension's result is passed on unchanged.
            IDcbLibDownloadExtension dcbLibDownloadExtender = ((IServiceProvider)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(WorkingContext, driveObject)).GetService(typeof(IDcbLibDownloadExtension)) as IDcbLibDownloadExtension;
            if (dcbLibDownloadExtender != null)
            {
                return dcbLibDownloadExtender.ExtendDcbLibDownload(driveObject, destinationDirectory, oasThatWillBeDeleted, allDcbLibThatWillBeDownloaded);
            }

            return null;
        }

        internal static bool IsHostElfDownloadActivated()
        {
            return s_HostElfDownloadActivated;
        }

        internal static void InvertHostElfDownloadActivated()
        {
            // Each call flips the state, so two calls restore the previous value.
            s_HostElfDownloadActivated = !s_HostElfDownloadActivated;
        }

        private string CollectStandardLibRtRelevantFiles(string sourceFolderPath, string destinationDirectory)
        {
            DirectoryInfo workingDirectory = new DirectoryInfo(sourceFolderPath);
            // A random folder name keeps repeated calls into the same destination apart; for a
            // source folder "StdLib" and destination "D:\tmp" the files land in
            // "D:\tmp\<random>\StdLib", and "D:\tmp\<random>" is what is returned.
            string containerDir = Path.Combine(destinationDirectory, Path.GetRandomFileName());
            string targetDirectory = Path.Combine(containerDir, workingDirectory.Name);
            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            // These relative paths are passed as the copy filter; when the flag is false,
            // HOST\dcc.elf joins the list, otherwise MIPS24\dcc.elf.
            var folderFilter = new List<string> { Path.Combine("Extras", "bmp"), Path.Combine("Extras", "help"), Path.Combine("Extras", "icon") };
            folderFilter.Add(Path.Combine("ARM946", "dcc.elf"));
            if (s_HostElfDownloadActivated == false)
            {
                folderFilter.Add(Path.Combine("HOST", "dcc.elf"));
            }
            else
            {
                folderFilter.Add(Path.Combine("MIPS24", "dcc.elf"));
            }

            Utilities.CopyFilesOfDirectoryRecursively(sourceFolderPath, targetDirectory, false, folderFilter);

            // Decryption works on the copies in the target folder, so the next steps read
            // decrypted files.
            LibraryHelpers.DecryptFilesInDirectory(targetDirectory);

            DirectoryInfo workingDirectoryExtra = new DirectoryInfo(Path.Combine(targetDirectory, "Extras"));


            // The block description XML is looked up inside the copied Extras folder, so it has to
            // be copied out as DCCLIB.XML before that folder is deleted below.
            string xmlblockXmlPath = LibraryHelpers.GetBlockTypeDescriptionXmlFileName(workingDirectoryExtra);
            string destinationBlockTypePath = Path.Combine(targetDirectory, "DCCLIB.XML");
            if (File.Exists(xmlblockXmlPath))
            {
                File.Copy(xmlblockXmlPath, destinationBlockTypePath);
            }


            // After this the copied library holds no Extras folder; only the DCCLIB.XML copy of
            // its contents remains.
            if (workingDirectoryExtra.Exists)
            {
                FileSystemUtils.SafeDirectoryDelete(workingDirectoryExtra.FullName);
            }

            return containerDir;
        }

        private void CollectStudioLibRtRelevantFiles(ICoreObject driveObject, IList<Guid> libraryGuids, string destinationDirectory, ref IDictionary<string, string> dcbLibrariesPath)
        {
            // Covers every library version the drive uses; the requested Guids are filtered
            // further down.
            IList<ICoreObject> coreObjectOfUsedLibraries = LibraryHelpers.GetUsedDcbLibraryVersionObjects(driveObject).ToList();
            foreach (ICoreObject libCoreObject in coreObjectOfUsedLibraries)
            {
                IGenericAttributeSet genericAttributeSet = (IGenericAttributeSet)libCoreObject.GetAttributeSet(typeof(ILibraryVersionData));

                var dcbLibraryFileName = genericAttributeSet.GetAttribute("DcbLibraryFileName").ToString();
                var dcbLibraryName = genericAttributeSet.GetAttribute("DcbLibraryName").ToString();
                // The Guid constructor throws FormatException if the stored attribute is not a
                // valid Guid string.
                var dcbLibraryGuid = new Guid(genericAttributeSet.GetAttribute("DcbLibraryGuid").ToString());
                CoreBlob fileCopy = genericAttributeSet.GetAttribute("DcbLibraryZipFile") as CoreBlob;

                // Libraries without a stored zip blob are skipped even when requested.
                if (libraryGuids.Contains(dcbLibraryGuid) && fileCopy != null)
                {
                    string copiedFile = Path.Combine(destinationDirectory, dcbLibraryFileName);
                    MemoryStream memstream = null;
                    FileStream fs = null;

                    try
                    {
                        // The whole blob is read into memory and written to a file named after the
                        // stored library file name in the destination folder, replacing any file
                        // already there.
                        memstream = new MemoryStream(fileCopy.ReadToArray());
                        fs = new FileStream(copiedFile, FileMode.Create, FileAccess.ReadWrite);
                        memstream.WriteTo(fs);
                    }
                    catch (IOException ex) when ((ex.HResult & 0xFFFF) == 39)
                    {
                        // ignore if disk is full
                        Siemens.MC.Drives.Dcc.Common.Utilities.DummyFunctionForSQ.EmptyExceptionSink(ex);

                        // A low word of 39 in HResult is the Win32 disk-full code; that library is
                        // skipped, while the finally block still closes the streams. Other IO
                        // errors propagate.
                        continue;
                    }
                    finally
                    {
                        //Closes the open Streams
                        memstream?.Dispose();
                        // The file stream must be closed here so the converter can open the
                        // written zip.
                        fs?.Dispose();
                    }

                    Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools.DcbLibToRTConverter converter = new Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools.DcbLibToRTConverter();
                    string miniRtPath = null;
                    // A null output path means the conversion gave no runtime directory, and no
                    // map entry is added.
                    converter.ConvertAcxDirFormat(copiedFile, destinationDirectory, out miniRtPath);

                    if (miniRtPath != null)
                    {
                        dcbLibrariesPath.Add(dcbLibraryName, miniRtPath);
                    }

                    // The temporary zip copy is deleted whether or not the conversion gave a path.
                    File.Delete(copiedFile);
                }
            }
        }

        /// <summary>
        /// Only root charts that are know-how protected are scanned; each library Guid not yet
        /// present is added only if the extension library can be found or loaded for the chart
        /// container's drive.
        /// </summary>
        private static void CollectKhpChartsLibrariesInfo(IDomainObject resourceData, IDictionary<Guid, DccOaApplicationDescriptor> libraryInfos)
        {
            UChartContainer chartContainer = new UChartContainer(resourceData);

            foreach (var chart in chartContainer.RootUCharts)
            {
                if (chart.IsChartKnowHowProtected)
                {
                    foreach (var libInfo in chart.GetChartsLibrariesInfo(false))
                    {
                        if (!libraryInfos.ContainsKey(libInfo.Key))
                        {
                            var extensionDcbLibrary = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(chartContainer.DriveObject.CoreObject, libInfo.Value);

                            if (extensionDcbLibrary != null)
                            {
                                libraryInfos.Add(libInfo);
                            }
                        }
                    }
                }
            }
        }
    }
}
