/*
 * Adapts a block-type resolution context as a single-object hook parameter. Its object is the
 * context object, or the destination when there is none. The pre-request check goes to the
 * gatekeeper, while the approval call returns success without consulting it.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class ResolveBlockTypeHookParameter : SingleObjectHookParameterBase
    {
        private readonly IBlockTypeResolutionContext m_CfcContext;

        public override IDomainObject CfcObject
        {
            // The ?? operator falls back to Destination only when ContextObject is null. If both
            // are null, CfcObject is null.
            get { return m_CfcContext.ContextObject ?? m_CfcContext.Destination; }
        }

        public override HookCallContext HookCallContext
        {
            get { return m_CfcContext.CallContext; }
        }

        public ResolveBlockTypeHookParameter(IBlockTypeResolutionContext context)
        {
            m_CfcContext = context;
        }

        ///<inheritdoc cref="IHookParameter.DispatchApprovalCall"/>
        public override bool DispatchApprovalCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // Grants approval unconditionally with an Ok reasoning. The gatekeeper argument is
            // ignored here.
            reasoning = SinamicsResult.Ok;
            return true;
        }

        ///<inheritdoc cref="IHookParameter.DispatchPrerequestCall"/>
        public override bool DispatchPrerequestCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            return gatekeeper.MayRequestChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }

    }
}
