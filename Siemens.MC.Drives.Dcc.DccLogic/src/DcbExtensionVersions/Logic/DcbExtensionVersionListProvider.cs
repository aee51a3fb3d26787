/*
 * Builds the grid data for the DCB extension version view by pairing offline and online
 * descriptors per library name. Offline descriptors are gathered from every drive object of the
 * device through IDcbLibraryInfoProvider. Online descriptors are uploaded from the device's main
 * non-programmable target data. Both sets are keyed by the helper's library name, and the union of
 * keys gives one DcbExtensionVersion per library, each holding its online and offline descriptor
 * (either may be null). These become the rows of the view data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic
{
    internal static class DcbExtensionVersionListProvider
    {
        internal static DcbExtensionVersionsViewData GetDcbExtensionVersions(IWorkingContext workingContext,
            ICoreObject driveObject)
        {
            Dictionary<string, DccOaApplicationDescriptor> offlineDccOaApplicationDescriptors =
                GetOfflineOaApplicationDescriptors(workingContext, new UDriveObject(driveObject).UDevice);

            Dictionary<string, DccOaApplicationDescriptor> onlineDccOaApplicationDescriptors =
                GetOnlineOaApplicationDescriptors(DccDeviceNavigation.GetMainNonProgrammableTargetData(driveObject), workingContext);

            DcbExtensionVersionsViewData result = new DcbExtensionVersionsViewData(MergeOaApplicationdescriptorKeys(offlineDccOaApplicationDescriptors, onlineDccOaApplicationDescriptors));
            // Init adds the columns and one row per merged entry, and the returned view data has
            // no rows until it runs.
            result.Init();

            return result;
        }

        /// <summary>
        /// The working context is optional and is otherwise taken from the target data object.
        /// </summary>
        internal static Dictionary<string, DccOaApplicationDescriptor> GetOnlineOaApplicationDescriptors(ICoreObject mainNonProgrammableTargetData, IWorkingContext workingContext = null)
        {
            if (workingContext == null)
            {
                workingContext = Utilities.GetWorkingContextOfCoreObject(mainNonProgrammableTargetData);
            }

            List<DccOaApplicationDescriptor> dccOaApplicationDescriptors = OaInfoUploader.UploadInfo(mainNonProgrammableTargetData, workingContext);

            // A null upload is treated as no online descriptors, so the merge still works with an
            // empty dictionary.
            if(dccOaApplicationDescriptors == null)
            {
                dccOaApplicationDescriptors = new List<DccOaApplicationDescriptor>();
            }

            Dictionary<string, DccOaApplicationDescriptor> dccOaApplicationDescriptorHashtable = new Dictionary<string, DccOaApplicationDescriptor>();

            foreach (DccOaApplicationDescriptor dccOaApplicationDescriptor in dccOaApplicationDescriptors)
            {
                string libraryName = DcbExtensionVersionHelper.GetLibraryNameFromDisplayName(dccOaApplicationDescriptor.DisplayName);

                // Online entries are kept only when the display name contains "_SINAMICS". On a
                // repeated library name the first uploaded descriptor stays, and the ContainsKey
                // check keeps Add from throwing. The offline side has no such filter.
                if((DcbExtensionVersionHelper.IsSinamicsOaApplicationDescriptor(dccOaApplicationDescriptor) &&
                    !dccOaApplicationDescriptorHashtable.ContainsKey(libraryName)))
                {
                    dccOaApplicationDescriptorHashtable.Add(libraryName, dccOaApplicationDescriptor);  
                }
            }

            return dccOaApplicationDescriptorHashtable;
        }

        private static List<DcbExtensionVersion> MergeOaApplicationdescriptorKeys(Dictionary<string, DccOaApplicationDescriptor> offlineDccOaApplicationDescriptors, Dictionary<string, DccOaApplicationDescriptor> onlineDccOaApplicationDescriptors)
        {
            // Union gives distinct keys: offline keys in their order first, then keys found only
            // online.
            List<string> keys = offlineDccOaApplicationDescriptors.Select(x => x.Key).Union(onlineDccOaApplicationDescriptors.Select(y => y.Key)).ToList();
            List<DcbExtensionVersion> dcbExtensionVersions = new List<DcbExtensionVersion>();

            foreach (string key in keys)
            {
                // TryGetValue leaves the variable null when the key is absent on that side, which
                // gives the empty online or offline cells.
                offlineDccOaApplicationDescriptors.TryGetValue(key, out var offlineDccOaApplicationDescriptor);
                onlineDccOaApplicationDescriptors.TryGetValue(key, out var onlineDccOaApplicationDescriptor);

                // Because every key comes from one of the dictionaries, an entry is skipped only
                // if the stored values there are null.
                if( !(onlineDccOaApplicationDescriptor == null && offlineDccOaApplicationDescriptor == null) )
                {
                    // Note the argument order: online descriptor first, offline second.
                    dcbExtensionVersions.Add(new DcbExtensionVersion(onlineDccOaApplicationDescriptor, offlineDccOaApplicationDescriptor));
                }
            }

            return dcbExtensionVersions;
        }

        private static Dictionary<string, DccOaApplicationDescriptor> GetOfflineOaApplicationDescriptors(IWorkingContext workingContext, UDevice uDevice)
        {
            List<DccOaApplicationDescriptor> dccOaApplicationDescriptors = new List<DccOaApplicationDescriptor>();
            
            foreach (ICoreObject driveObject in uDevice.GetDriveObjects())
            {
                // Each drive object can report its own libraries, and a null result is skipped.
                IDictionary<Guid, DccOaApplicationDescriptor> dcbLibrariesDictionary = Utilities.LoadService<IDcbLibraryInfoProvider>(workingContext).GetDcbLibrariesInfo(driveObject);

                if (dcbLibrariesDictionary != null)
                {
                    List<DccOaApplicationDescriptor> dcbOaApplicationDescriptors = new List<DccOaApplicationDescriptor>(dcbLibrariesDictionary.Values);
                    // Union drops descriptors that the descriptor type's equality treats as
                    // already collected, so one shared by several drive objects is listed once.
                    dccOaApplicationDescriptors = dccOaApplicationDescriptors.Union(dcbOaApplicationDescriptors).ToList();
                } 
            }

            // As on the online side, when several descriptors reduce to the same library
            // name, the first one wins and later ones are dropped.
            return dccOaApplicationDescriptors.GroupBy(x => DcbExtensionVersionHelper.GetLibraryNameFromDisplayName(x.DisplayName)).ToDictionary(g => g.Key, g => g.First());
        }
    }
}
