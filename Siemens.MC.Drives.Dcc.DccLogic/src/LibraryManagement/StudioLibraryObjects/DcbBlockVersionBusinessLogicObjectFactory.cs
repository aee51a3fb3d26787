/*
 * Creates version logic objects for DCB block versions, serves a version creator on request and
 * hooks the deletion of block versions. When the last block version that depends on a DCB library
 * version goes away, that library version object is deleted as well.
 */
using System;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.BusinessLogic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockVersionBusinessLogicObjectFactory : ByRefVersionLogicFactory, IServiceProvider, IDeletingHook
    {
        protected override IByRefVersionObject CreateVersionLogic(ICoreObject coreObject)
        {
            return new DcbBlockVersionLogicObject(WorkingContext, coreObject);
        }

        public object GetService(Type serviceType)
        {
            // Only IVersionCreator is served, as a new DcbBlockVersionCreator per call; every
            // other type gets null.
            if (serviceType != typeof(IVersionCreator))
                return null;

            return new DcbBlockVersionCreator();
        }

        #region IDeletingHook
        public void OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext)
        {
            ICoreObject dcbLibraryVersionCoreObject = Logic.LibraryHelpers.GetDcbLibraryVersionObject(objectToDelete);

            // Skipping library versions that are already being deleted or are deleted keeps the
            // hook from deleting the same object twice.
            if ((dcbLibraryVersionCoreObject == null)
                || dcbLibraryVersionCoreObject.IsDeleting
                || dcbLibraryVersionCoreObject.IsDeleted)
                return;

            if (IsLastVersionObjectBeingDeleted(dcbLibraryVersionCoreObject))
            {
                dcbLibraryVersionCoreObject.Delete();
            }
        }

        private bool IsLastVersionObjectBeingDeleted(ICoreObject dcbLibraryVersionCoreObject)
        {
            // Example: a count of 1 means the block version now being deleted is the only
            // dependent; with a count of 2 the library version stays.
            return dcbLibraryVersionCoreObject.GetLinkedObjects(CoreModel.DcbLibraryVersionObjectData.DcbDependsOnInverse).Count == 1;
        }



        #endregion
    }
}
