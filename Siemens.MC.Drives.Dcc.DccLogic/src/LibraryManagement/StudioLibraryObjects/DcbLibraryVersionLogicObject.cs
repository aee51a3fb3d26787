/*
 * Version logic object for library versions that adds nothing to the by-reference base behavior it
 * wraps.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    class DcbLibraryVersionLogicObject : ByRefVersionLogicObject
    {
        public DcbLibraryVersionLogicObject(ICoreObject coreObject)
            : base(coreObject)
        {
        }
    }
}
