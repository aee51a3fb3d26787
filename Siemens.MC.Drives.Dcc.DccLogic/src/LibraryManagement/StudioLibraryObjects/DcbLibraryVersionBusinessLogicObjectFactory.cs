/*
 * Creates version logic objects for DCB library versions and hooks their copying and deletion.
 * Copying a version from the global library into the project library loads the matching extension
 * library by its descriptor and relinks orphaned block types to it. For the newest version, the
 * copy also builds help from the source library's zip. Deleting a version that lives in the
 * project library removes its descriptor from the extension library provider, while global library
 * versions leave the provider untouched.
 */
using System;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.BusinessLogic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Error;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools;
using Action = Siemens.Automation.ObjectFrame.Meta.Action;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbLibraryVersionBusinessLogicObjectFactory : ByRefVersionLogicFactory, IServiceProvider, ICopyHook, IDeletingHook
    {
        protected override IByRefVersionObject CreateVersionLogic(ICoreObject coreObject)
        {
            return new DcbLibraryVersionLogicObject(coreObject);
        }

        public object GetService(Type serviceType)
        {
            // Only IVersionCreator is served, as a new DcbLibraryVersionCreator per call; other
            // types get null.
            if (serviceType != typeof(IVersionCreator))
                return null;

            return new DcbLibraryVersionCreator();
        }

        #region ICopyHook

        /// <summary>
        /// Realize copying of DcbLibraries from the Global library to the project library.
        /// Copying from the project library to the Global library is not supported.
        /// </summary>
        public void OnCopy(Action action, ICoreObject sourceDcbLibraryVerionObject, ICoreObject targetDcbLibraryVersionObject, ICopyContext copyContext)
        {
            // Any other direction, including copies within one library, does nothing here.
            if (sourceDcbLibraryVerionObject.IsInGlobalLibrary() && targetDcbLibraryVersionObject.IsInProjectLibrary())
            {
                var targetLibrary = new BusinessLogic.ULibrary(targetDcbLibraryVersionObject);
                DcbLibrary targetDcbLibrary = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(targetDcbLibraryVersionObject, targetLibrary.OaDescriptor);
                
                // Without a loaded extension library, both relinking and help extraction are
                // skipped.
                if(targetDcbLibrary == null)
                    return;

                // Relinking runs before help extraction, and both work from the descriptor read
                // from the target version.
                OrphanedBlockTypeHelper.TryRelinkAnyOrphanedBlockTypes(WorkingContext, targetLibrary, targetDcbLibrary);
                ExtractHelpFiles(sourceDcbLibraryVerionObject, targetDcbLibraryVersionObject, targetLibrary);
            }
        }

        private void ExtractHelpFiles(ICoreObject sourceDcbLibraryVerionObject, ICoreObject targetDcbLibraryVersionObject, BusinessLogic.ULibrary targetLibrary)
        {
            // Help is built only when the copied version is the newest one for its descriptor;
            // older versions get none.
            if(LibraryHelpers.IsLibraryTheNewest(targetDcbLibraryVersionObject.Context, targetLibrary.OaDescriptor, null))
            {
                // The help creator reads from a file path, so the source library's zip bytes are
                // first written to a randomly named file in the temp folder.
                string tempFilename = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                try
                {
                    var sourceLibrary = new BusinessLogic.ULibrary(sourceDcbLibraryVerionObject);
                    System.IO.File.WriteAllBytes(tempFilename, sourceLibrary.DcbZipFile.ReadToArray());
                    DcbLibraryHelpCreator.CreateDcbStudioHelp(WorkingContext, tempFilename);
                }
                finally
                {
                    // The temp file is removed in finally, so it is cleaned up even when reading
                    // the zip or creating help throws.
                    FileSystemUtils.SafeFileDelete(tempFilename);
                }
            }
        }
        #endregion

        public void OnDeleting(ICoreObject dcbLibraryVersionObject, IDeleteContext deleteContext)
        {
            // Versions in the global library stay registered with the provider.
            if (dcbLibraryVersionObject.IsInProjectLibrary())
            {
                var dcbVersionObject = new BusinessLogic.ULibrary(dcbLibraryVersionObject);
                ExtensionDcbLibraryProvider.Instance.Remove(dcbVersionObject.OaDescriptor);
            }
        }
    }
}
