/*
 * Hands the library framework the creators for DCB blocks: a DcbBlockTypeCreator for new types and
 * a DcbBlockVersionCreator for new versions, each returned as a fresh instance per call.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Support.Type;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockTypeSupportProvider : ByRefTypeSupportProviderBase
    {
        public DcbBlockTypeSupportProvider(ITypeObject typeObject) : base(typeObject)
        {
        }

        public override ITypeCreator GetTypeCreator()
        {
            return new DcbBlockTypeCreator();
        }

        public override IVersionCreator GetVersionCreator()
        {
            return new DcbBlockVersionCreator();
        }
    }
}
