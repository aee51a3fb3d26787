/*
 * Creates the core object of a new DCB block version under the given parent through
 * DcbBlockVersionObjectData, leaving the rest of version creation to DcbVersionCreatorBase.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;


namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockVersionCreator : DcbVersionCreatorBase
    {
        protected override ICoreObject CreateVersionCoreObject(ICoreObject parent, ICoreContext context, ICreateParams createParams)
        {
            return DcbBlockVersionObjectData.CreateInstance(context, parent, createParams);
        }
    }
}
