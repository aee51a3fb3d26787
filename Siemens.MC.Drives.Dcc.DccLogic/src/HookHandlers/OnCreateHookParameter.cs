/*
 * Adapts a CFC create-hook context for the hook handlers. It exposes the created objects and the
 * call context, and forwards gatekeeper calls together with itself and its device. It also pairs
 * each created object with the initializer the context supplied for it.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class OnCreateHookParameter : AbstractHookParameter
    {
        private readonly ICreateHookContext m_CfcContext;

        public OnCreateHookParameter(ICreateHookContext cfcContext)
        {
            // The context is not null-checked, so a null context fails only when one of its
            // properties is first read.
            m_CfcContext = cfcContext;
        }

        public override IEnumerable<IDomainObject> CfcObjects
        {
            get { return m_CfcContext.Objects; }
        }

        public override HookCallContext HookCallContext
        {
            get { return m_CfcContext.CallContext; }
        }

        public override bool DispatchApprovalCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            return gatekeeper.RequestApprovalForChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }

        public override bool DispatchPrerequestCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            return gatekeeper.MayRequestChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }

        /// <summary>
        /// Zips the 'CfcObjects' with the 'Initializers' properties
        /// </summary>
        public IDictionary<IDomainObject, ObjectParams> GetCreatedObjectsWithInitializers()
        {
            // Zip pairs by position and stops at the shorter sequence, so surplus objects or
            // initializers are dropped. ToDictionary throws if the same object appears twice.
            return CfcObjects.Zip(m_CfcContext.Initializers, (createdObject, initializer) => new
            {
                createdObject,
                initializer
            })
            .ToDictionary(pair => pair.createdObject, pair => pair.initializer);
        }
    }
}
