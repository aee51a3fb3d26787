/*
 * Adapts a CFC delete-hook context for the hook handlers. It passes through the objects, the call
 * context, the progress flag and the target system data. It adds a settable DeletedObjectType so
 * that handlers can record what kind of object is being deleted, and it forwards cleanup
 * registration to the context.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class OnDeleteHookParameter : AbstractHookParameter
    {
        private readonly IDeleteHookContext m_CfcContext;

        public OnDeleteHookParameter(IDeleteHookContext cfcContext)
        {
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

        public bool ProgressEnabled
        {
            get { return m_CfcContext.ProgressEnabled; }
        }

        public object TargetSystemData
        {
            get { return m_CfcContext.TargetSystemData; }
        }

        /// <summary>
        /// Starts as None, which is 0. Because the enum is a Flags enum, kinds can be combined; for
        /// example, RootChart | Chart is 6.
        /// </summary>
        public DeletedType DeletedObjectType { get; set; }

        /// <summary>
        /// Runs the action once the deletion is done (the context's clean-up).
        /// </summary>
        public void RegisterCleanup(Action cleanup)
        {
            // Only forwards the action. When it runs is decided by the CFC delete context.
            m_CfcContext.RegisterCleanup(cleanup);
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
        /// Each member is a distinct power of two, so combined values can be tested with HasFlag or
        /// a bitwise AND.
        /// </summary>
        [Flags]
        internal enum DeletedType
        {
            None = 0,
            ChartContainer = 1,
            RootChart = 2,
            Chart = 4,
            Block = 8,
        }
    }
}
