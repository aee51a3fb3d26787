/*
 * Logic object for a DCB block type. It plugs a DcbBlockTypeSupportProvider, made anew on each
 * request, into the library framework so that block types get their own type and version creators,
 * while adapter lookup stays with the base class.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Support.Type;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockTypeLogicObject : ByRefTypeLogicObject
    {
        public DcbBlockTypeLogicObject(ICoreObject coreObject) : base(coreObject)
        {
        }

        protected override ITypeSupportProvider GetTypeSupportProvider()
        {
            return new DcbBlockTypeSupportProvider(this);
        }

        public override IPropertyAdapter GetAdapter(string propertyAdapterName)
        {
            return base.GetAdapter(propertyAdapterName);
        }
    }


}
