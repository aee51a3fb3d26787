/*
 * Exposes ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc as
 * ISdrComponentFactoryAccessor, passing the WorkingContext inherited from AbstractDlcBase and the
 * caller's core object.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public class SdrComponentFactoryAccessor : AbstractDlcBase, ISdrComponentFactoryAccessor
    {
        public ISdrComponentFactory GetOrCreateFactory(ICoreObject forCoreObject)
        {
            return ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(WorkingContext, forCoreObject);
        }
    }
}
