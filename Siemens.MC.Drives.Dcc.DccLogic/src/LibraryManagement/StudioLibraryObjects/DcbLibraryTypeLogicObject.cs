/*
 * Type logic object for a DCB library type. Each request for support returns a new
 * DcbLibraryTypeSupportProvider, which routes type and version creation to the DCB library
 * creators.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Support.Type;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    /// <summary>
    /// It's only used to provide creator support.
    /// </summary>
    internal class DcbLibraryTypeLogicObject: ByRefTypeLogicObject
    {
        public DcbLibraryTypeLogicObject(ICoreObject coreObject):base(coreObject)
        {}
        
        protected override ITypeSupportProvider GetTypeSupportProvider()
        {
            return new DcbLibraryTypeSupportProvider(this);
        }

    }
}
