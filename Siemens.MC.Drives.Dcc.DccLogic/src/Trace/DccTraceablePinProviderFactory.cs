/*
 * Creates a new pin provider for each drive object it is given, passing along the WorkingContext
 * inherited from AbstractDlcBase.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;

namespace Siemens.MC.Drives.Dcc.DccLogic.Trace
{
    class DccTraceablePinProviderFactory : AbstractDlcBase, IDccTraceablePinProviderFactory
    {
        public IDccTraceablePinProvider CreateDccTraceablePinProvider(ICoreObject driveObject)
        {
            return new DccTraceablePinProvider(WorkingContext, driveObject);
        }
    }
}
