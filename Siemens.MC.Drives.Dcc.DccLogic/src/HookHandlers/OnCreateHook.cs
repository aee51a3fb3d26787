/*
 * Handles the check and execute phases for newly created chart objects, plugged into
 * AbstractHookHandler through its template methods. CheckHookTemplate runs per-type creation
 * checks for charts, connections, block pins and chart interfaces, and stops at the first failure.
 * ExecuteHookTemplate runs the matching OnCreate calls, optionally collects ChangeInfo records,
 * and likewise stops at the first failure. Both phases pass the rewired connections held on the
 * shared DccHookContext to the connection handling and then clear them. If any created block pin,
 * chart block or chart succeeds, one pin structure change notification is fired and the first CFC
 * object is registered with UndoRedoNotifier.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class OnCreateHook : AbstractHookHandler<OnCreateHookParameter>
    {
        private static readonly IUndoBreaker m_UndoBreaker = new NestedCommandUndoBreaker();

        public OnCreateHook(DccHookContext dccHookContext, IUndoBreaker undoBreaker)
            : base(dccHookContext, undoBreaker) { }

        protected override IEsResult CheckHookTemplate(IWorkingContext workingContext, OnCreateHookParameter hookParameter)
        {
            IEsResult result = SinamicsResult.Ok;

            foreach (KeyValuePair<IDomainObject, ObjectParams> createdObject in hookParameter.GetCreatedObjectsWithInitializers())
            {
                IDomainObject domainObject = createdObject.Key;
                ObjectParams initializer = createdObject.Value;

                // Types without a case leave result unchanged; it is still Ok, because any earlier
                // failure has already returned.
                switch ((DomainObjectTypeId)domainObject.GetObjectType().Id)
                {
                    case DomainObjectTypeId.Chart:
                        var uChart = new UChart(domainObject);
                        result = uChart.OnCreateCheck();
                        break;

                    case DomainObjectTypeId.Connection:
                    case DomainObjectTypeId.ChartInConnection:
                        var uConnection = new UConnection(domainObject);
                        result = uConnection.OnCreateCheck(hookParameter.HookCallContext, initializer, m_DccHookContext.RewiredConnections);
                        // Cleared right after use, so only the first connection handled in this
                        // call receives the rewired connections; later ones get null.
                        m_DccHookContext.RewiredConnections = null;
                        break;
                    case DomainObjectTypeId.BlockPin:
                        var uBlockPin = new UBlockPin(domainObject);
                        result = uBlockPin.OnCreateCheck(workingContext);
                        break;
                    case DomainObjectTypeId.ChartInterface:
                        if (UChartInterface.IsChartInterface(domainObject))
                        {
                            var chartInterfaceUChart = new UChartInterface(domainObject);
                            result = chartInterfaceUChart.OnCreateCheck();
                        }
                        break;
                }
                // The first object that fails its check ends the loop and its result is returned.
                if (!result.IsOK)
                {
                    return result;
                }
            }
            return SinamicsResult.Ok;
        }

        protected override IEsResult ExecuteHookTemplate(IWorkingContext workingContext, OnCreateHookParameter hookParameter, bool collectChangeInfos, out IEnumerable<ChangeInfo> changeInfos)
        {
            IEsResult result = SinamicsResult.Ok;
            List<ChangeInfo> changeInfosCollection = new List<ChangeInfo>();
            // The out parameter is bound to the list up front, so every return path, including
            // early failures, hands back whatever was collected so far.
            changeInfos = changeInfosCollection;
            bool isTechTraceRelevantObjectCreate = false;
            bool isChangeInfoAdded = false;

            foreach (KeyValuePair<IDomainObject, ObjectParams> createdObject in hookParameter.GetCreatedObjectsWithInitializers())
            {
                IDomainObject domainObject = createdObject.Key;
                ObjectParams initializer = createdObject.Value;
                switch ((DomainObjectTypeId)domainObject.GetObjectType().Id)
                {
                    case DomainObjectTypeId.ChartContainer:
                        var container = new UChartContainer(domainObject);
                        result = container.OnCreate(workingContext);
                        break;
                    case DomainObjectTypeId.Chart:
                        var uChart = new UChart(domainObject);
                        result = uChart.OnCreate(workingContext);
                        break;
                    case DomainObjectTypeId.ChartBlock:
                        // A chart block is processed in two steps, the block first and then its
                        // pins. A failure in either step returns before any change info is added
                        // for the block.
                        var uBlock = new UBlock(domainObject);

                        // For online notification
                        result = uBlock.OnCreate(workingContext);
                        if (!result.IsOK)
                        {
                            return result;
                        }

                        // For offline changes
                        result = uBlock.CallOnCreateForPins(workingContext, initializer);
                        if (!result.IsOK)
                        {
                            return result;
                        }

                        if (collectChangeInfos)
                        {
                            changeInfosCollection.AddRange(ChangeInfoFactory.CreateChangeInfo(uBlock));
                        }
                        break;
                    case DomainObjectTypeId.Connection:
                    case DomainObjectTypeId.ChartInConnection:
                        var uConnection = new UConnection(domainObject);
                        result = uConnection.OnCreate(workingContext, hookParameter.HookCallContext, initializer, m_DccHookContext.RewiredConnections);
                        // Cleared here as well, so a second connection in the same call gets null
                        // rewired connections.
                        m_DccHookContext.RewiredConnections = null;
                        if (collectChangeInfos)
                        {
                            changeInfosCollection.AddRange(ChangeInfoFactory.CreateChangeInfo(uConnection));
                        }
                        break;
                    case DomainObjectTypeId.BlockPin:
                        var uBlockPin = new UBlockPin(domainObject);
                        result = uBlockPin.OnCreate(workingContext, initializer);
                        // Only one generic pin change info is added per call, built from the first
                        // pin's block. For example, three created pins give a single entry, even
                        // if they belong to different blocks.
                        if (collectChangeInfos && !isChangeInfoAdded)
                        {
                            changeInfosCollection.AddRange(ChangeInfoFactory.CreateGenericPinChangeInfo(uBlockPin.Block));
                            isChangeInfoAdded = true;
                        }
                        break;
                    case DomainObjectTypeId.ChartInterface:
                        if (UChartInterface.IsChartInterface(domainObject))
                        {
                            var chartInterfaceUChart = new UChartInterface(domainObject);
                            result = chartInterfaceUChart.OnCreate();
                        }
                        break;
                    case DomainObjectTypeId.TextBlock:
                        var uText = new UTextBlock(domainObject);
                        result = uText.OnCreate();
                        if (collectChangeInfos)
                        {
                            changeInfosCollection.AddRange(ChangeInfoFactory.CreateChangeInfo(uText));
                        }
                        break;
                }

                // This runs after the switch, so a failing type returns before it can mark the
                // call relevant.
                if (!result.IsOK)
                {
                    return result;
                }
                // Once set, the flag stays true for the rest of the loop, so the notification
                // below fires at most once per call rather than once per object.
                isTechTraceRelevantObjectCreate = isTechTraceRelevantObjectCreate || IsCreateTechTraceRelevant(domainObject);
            }

            if (isTechTraceRelevantObjectCreate)
            {
                UDriveObject driveObject = hookParameter.GetDriveObject(workingContext);
                NotificationPublisher.FirePinStructureChangeNotification(workingContext, driveObject.CoreObject);
                // Only the first CFC object is registered; UndoRedoNotifier resolves its chart
                // container from it.
                UndoRedoNotifier.RegisterForUndoRedo(workingContext, hookParameter.CfcObjects.First());
            }
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Returns true as soon as any created object is a chart; the base class decides how that
        /// refusal is reported.
        /// </summary>
        protected override bool IsUmacOperationToBeRefusedWithFeedbackMessage(OnCreateHookParameter hookParameter)
        {
            foreach (IDomainObject domainObject in hookParameter.CfcObjects)
            {
                if ((DomainObjectTypeId)domainObject.GetObjectType().Id == DomainObjectTypeId.Chart)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Connections, chart containers, chart interfaces and text blocks are not relevant, so
        /// creating only those fires no notification.
        /// </summary>
        private static bool IsCreateTechTraceRelevant(IDomainObject domainObject)
        {
            switch ((DomainObjectTypeId)domainObject.GetObjectType().Id)
            {
                case DomainObjectTypeId.BlockPin:
                    return true;
                case DomainObjectTypeId.ChartBlock:
                    return true;
                case DomainObjectTypeId.Chart:
                    return true;
            }

            return false;
        }
    }
}
