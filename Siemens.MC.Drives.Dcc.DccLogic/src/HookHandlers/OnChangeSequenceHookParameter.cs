/*
 * Wraps the CFC sequence hook context as a single-object hook parameter. It works out which
 * statements received new sequence ids. For a declarations object, that is the program order. For
 * a CFC object, it is the statement order within the parent chart. Gatekeeper calls are dispatched
 * with this parameter and its device.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class OnChangeSequenceHookParameter : SingleObjectHookParameterBase
    {
        private readonly ISequenceHookContext m_CfcContext;

        public override IDomainObject CfcObject
        {
            get { return m_CfcContext.Object; }
        }

        public override HookCallContext HookCallContext
        {
            get { return m_CfcContext.CallContext; }
        }

        public OnChangeSequenceHookParameter(ISequenceHookContext cfcContext)
        {
            // A null context fails here, not later at the first property access.
            Argument.VerifyNotNull(cfcContext, "cfcContext");
            m_CfcContext = cfcContext;
        }

        /// <summary>
        /// Returns a mapping of changed id's. The keys will be charts for changed chart sequence ids or statements for changed statement sequence ids. 
        /// The value will be the changed sequence id.
        /// </summary>
        public Dictionary<UStatement, int> GetMappingOfChangedIds()
        {
            // Any other object type yields an empty map, so callers never get null.
            switch (CfcObject.GetObjectType().Id)
            {
                case DomainObjectIds.Declarations.Type:
                {
                    return GetMappingOfChangedChartIds();
                }

                case DomainObjectIds.Cfc.Type:
                {
                    return GetMappingOfChangedStatementIds();
                }
            }

            return new Dictionary<UStatement, int>();
        }

        ///<inheritdoc cref="IHookParameter.DispatchApprovalCall"/>
        public override bool DispatchApprovalCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // Passes this instance so the gatekeeper resolves the overload for sequence changes.
            return gatekeeper.RequestApprovalForChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }

        public override bool DispatchPrerequestCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            return gatekeeper.MayRequestChangeInternal(this, GetDevice(workingContext), workingContext, out reasoning);
        }

        /// <inheritdoc cref="IHookParameter.GetAffectedCharts"/>
        public override IEnumerable<UChart> GetAffectedCharts()
        {
            // Returns exactly one chart, the parent of the context object, instead of the base
            // class's set built from all objects.
            yield return GetUChart();
        }

        private Dictionary<UStatement, int> GetMappingOfChangedChartIds()
        {
            Dictionary<UStatement, int> result = new Dictionary<UStatement, int>();
            IDomainObjectCollection linkedCharts = CfcObject.GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrderedPrograms);
            // The position in OrderedPrograms defines the new id: index 0 becomes id 1, and so on.
            // The result of TryGetElementAt is not checked, but a null element is skipped below.
            for (int i = 0; i < ((ICollection<IDomainObject>)linkedCharts).Count; i++)
            {
                linkedCharts.TryGetElementAt(i, out IDomainObject chartObject);
                int currentSeqId = i + 1;
                if (chartObject != null && UChart.IsChart(chartObject))
                {
                    UStatement chartStmt = new UStatement(chartObject);
                    // Only moved charts are recorded. For example, with the order [A with id 2, B
                    // with id 1], A maps to 1 and B maps to 2. An unmoved chart adds no entry.
                    if (chartStmt.UChart.RootChartId != currentSeqId)
                    {
                        result.Add(chartStmt, currentSeqId);
                    }
                }
            }
            return result;
        }

        private Dictionary<UStatement, int> GetMappingOfChangedStatementIds()
        {
            Dictionary<UStatement, int> result = new Dictionary<UStatement, int>();
            UChart uChart = GetUChart();
            // Index is the first affected sequence id and Count is how many follow. For example,
            // Index 5 and Count 3 record the statements now at ids 5, 6 and 7, each under its
            // current id.
            for (int i = 0; i < m_CfcContext.Count; i++)
            {
                int newSeqId = m_CfcContext.Index + i;
                UStatement changedStatement = CFCNavigationHelper.GetStatementBySequenceId(uChart, newSeqId);
                result.Add(changedStatement, newSeqId);
            }

            return result;
        }

        private UChart GetUChart()
        {
            // Follows the Parent relation of the context object. A new UChart wrapper is created
            // on every call.
            return new UChart(m_CfcContext.Object.GetLinkedObject(DomainObjectIds.Cfc.Relations.Parent));
        }
    }
}
