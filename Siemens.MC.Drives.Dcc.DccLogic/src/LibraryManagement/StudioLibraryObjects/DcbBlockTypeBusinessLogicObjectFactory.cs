/*
 * Creates type logic objects for DCB block types and hooks their deletion. When a block type is
 * deleted while it is the only non-deleted object of its kind left in its folder, the hook removes
 * every version of the owning DCB library type from the extension library provider. It then
 * deletes that library type object as well.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.BusinessLogic;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Error;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockTypeBusinessLogicObjectFactory : ByRefTypeLogicFactory, IDeletingHook
    {
        #region IDeletingHook

        ///<summary>
        /// this gets executed when the last version block type gets deleted.
        /// </summary>
        public void OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext)
        
        {
            var blockTypeCoreObject = LibraryHelpers.GetDcbLibraryTypeObject(objectToDelete);

            // There is nothing to clean up when the block is not tied to a DCB library type.
            if (blockTypeCoreObject == null)
                return;

            using (ICoreObjectCollection blockTypeCollection = objectToDelete.GetParent().GetLinkedObjects(Siemens.Automation.DomainModel.FolderData.AggregatedElements, objectToDelete.GetObjectType(), GetLinkedObjectsFlags.IgnoreDeleted))
            {
                // Example: two block types of this kind in the folder give a count of 2, so the
                // library type and its provider entries are kept.
                if (blockTypeCollection == null || blockTypeCollection.Count != 1) // folder is not empty...
                    return;

                using (ICoreObjectCollection dcbVersionCollection = blockTypeCoreObject.GetLinkedObjects(DcbLibraryTypeObjectData.TypeObjectToVersionObject))
                {
                    // Each version's OaDescriptor entry leaves the provider before the type object
                    // itself is deleted below.
                    foreach (ICoreObject coreObject in dcbVersionCollection)
                    {
                        var dcbVersionObject = new ULibrary(coreObject);
                        ExtensionDcbLibraryProvider.Instance.Remove(dcbVersionObject.OaDescriptor);
                    }
                }

                blockTypeCoreObject.Delete();
            }

        }


        protected override IByRefTypeObject CreateTypeLogic(ICoreObject coreObject)
        {
            return new DcbBlockTypeLogicObject(coreObject);
        }


        #endregion
    }
}
