/*
 * Creates the core object of a new DCB library type through DcbLibraryTypeObjectData, placing it
 * under the given target object with the caller's create parameters.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbLibraryTypeCreator : ByRefTypeCreatorBase
    {
        protected override ICoreObject CreateTypeCoreObject(ICoreContext context, ICoreObject targetCoreObject, ICreateParams createParams)
        {
            return DcbLibraryTypeObjectData.CreateInstance(context, targetCoreObject, createParams);
        }
    }
}
