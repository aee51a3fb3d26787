/*
 * Wraps an attribute-change hook context so the online-change gatekeeper can judge the change.
 * Each property reads the object, call context, attribute id, value or target-system data from the
 * wrapped context on every access. A change to the Comment attribute is reported as not
 * online-relevant; every other attribute is. The two Dispatch methods resolve the device from the
 * working context and pass it, with this parameter, to the gatekeeper's approval or pre-request
 * check, returning its verdict and reasoning.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// Specialized HookParameterBase for attribute change
    /// </summary>
    internal class OnChangeAttributeHookParameter : SingleObjectHookParameterBase
    {
        private readonly IAttributeHookContext m_CfcContext;

        public override IDomainObject CfcObject
        {
            get { return m_CfcContext.Object; }
        }

        public override HookCallContext HookCallContext
        {
            get { return m_CfcContext.CallContext; }
        }

        public override bool IsOnlineRelevant
        {
            get
            {
                if (AttributeId == DomainObjectIds.Common.Attributes.Comment)
                {
                    return false;
                }

                return true;
            }
        }

        public int AttributeId
        {
            get { return m_CfcContext.AttributeId; }
        }

        public object Value
        {
            get { return m_CfcContext.Value; }
        }

        public IDictionary<int, object> TargetSystemData
        {
            // Yields null when the context's data is not an IDictionary<int, object>, because the
            // as-cast returns null instead of throwing.
            get { return m_CfcContext.TargetSystemData as IDictionary<int, object>; }
        }

        public OnChangeAttributeHookParameter(IAttributeHookContext cfcContext)
        {
            m_CfcContext = cfcContext;
        }

        public override bool DispatchApprovalCall(IOnlineChangeGatekeeperInternal gatekeeper,
            IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            return gatekeeper.RequestApprovalForChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }

        public override bool DispatchPrerequestCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext,
            out SinamicsResult reasoning)
        {
            return gatekeeper.MayRequestChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }
    }
}
