/*
 * Hands the library framework the creators for DCB libraries: a DcbLibraryTypeCreator for new
 * types and a DcbLibraryVersionCreator for new versions, each a fresh instance per call.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Support.Type;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbLibraryTypeSupportProvider: ByRefTypeSupportProviderBase
    {
        public DcbLibraryTypeSupportProvider(ITypeObject typeObject) : base(typeObject)
        {
            
        }

        public override ITypeCreator GetTypeCreator()
        {
            return new DcbLibraryTypeCreator();
        }

        public override IVersionCreator GetVersionCreator()
        {
            return new DcbLibraryVersionCreator();
        }
    }
}
