/*
 * Wraps each DCB library type core object in a DcbLibraryTypeLogicObject, the entry point through
 * which the library framework reaches the DCB library creators.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.BusinessLogic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbLibraryTypeBusinessLogicObjectFactory :ByRefTypeLogicFactory
    {
        protected override IByRefTypeObject CreateTypeLogic(ICoreObject coreObject)
        {
            return new DcbLibraryTypeLogicObject(coreObject);
        }
    }
}
