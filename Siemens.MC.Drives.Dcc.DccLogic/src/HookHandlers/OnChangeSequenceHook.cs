/*
 * Handles a reorder in the CFC sequence. The check step adds no checks beyond those of the base
 * handler. The execute step notifies listeners when statements inside a CFC chart are reordered.
 * When the order of programs under a declarations object changes, it also rewrites the chart ids
 * in know-how-protected compile data and updates the time-slice settings. When the base handler
 * asks for change infos, it builds them from the same hook parameter.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class OnChangeSequenceHook : AbstractHookHandler<OnChangeSequenceHookParameter>
    {
        public OnChangeSequenceHook(DccHookContext dccHookContext, IUndoBreaker undoBreaker) : base(dccHookContext, undoBreaker)
        {
        }

        protected override IEsResult CheckHookTemplate(IWorkingContext workingContext, OnChangeSequenceHookParameter concreteHookParameter)
        {
            return SinamicsResult.Ok;
        }

        protected override IEsResult ExecuteHookTemplate(IWorkingContext workingContext, OnChangeSequenceHookParameter concreteHookParameter, bool collectChangeInfos, out IEnumerable<ChangeInfo> changeInfos)
        {
            // An out parameter must be assigned on every path, so an empty sequence is set first
            // and kept when the caller does not ask for change infos.
            changeInfos = Enumerable.Empty<ChangeInfo>();
            NotifyTechTraceIfSequenceChangeRelevant(concreteHookParameter, workingContext);

            // Only a declarations object reorders whole programs and so changes root chart ids,
            // which is why only these two steps depend on it.
            if (concreteHookParameter.CfcObject.GetObjectType().Id == DomainObjectIds.Declarations.Type)
            {
                // Synchronize the best known sequence order with the KHP chart
                SyncChartSequenceChangeInKhpChart(concreteHookParameter);
                SyncChartSequenceChangeToRtgTimesliceParams(workingContext, concreteHookParameter);
            }
            // The base handler passes true only when it treats the call as an online change.
            // ToList runs the factory at once rather than when the infos are enumerated later.
            if (collectChangeInfos)
            {
                changeInfos = ChangeInfoFactory.CreateChangeInfo(concreteHookParameter).ToList();
            }
            return SinamicsResult.Ok;
        }

        private void NotifyTechTraceIfSequenceChangeRelevant(OnChangeSequenceHookParameter context, IWorkingContext workingContext)
        {
            // Only a reorder inside a CFC chart fires the pin-structure notification and the
            // undo/redo registration. A reorder at declarations level skips both.
            if (context.CfcObject.IsTypeOf(DomainObjectIds.Cfc.Type))
            {
                UDriveObject driveObject = context.GetDriveObject(workingContext);

                NotificationPublisher.FirePinStructureChangeNotification(workingContext, driveObject.CoreObject);
                UndoRedoNotifier.RegisterForUndoRedo(workingContext, context.CfcObject);
            }
        }

        private static void SyncChartSequenceChangeToRtgTimesliceParams(IWorkingContext workingContext, OnChangeSequenceHookParameter hookContext)
        {
            // GetOrCreate creates time-slice settings for the drive object if none exist yet, so
            // OnChartSequenceChanged always has a target.
            RtgTimeSliceSettings setting = RtgTimeSliceSettings.GetOrCreate(hookContext.GetDriveObject(workingContext).CoreObject, workingContext);
            setting.OnChartSequenceChanged();
        }

        private void SyncChartSequenceChangeInKhpChart(OnChangeSequenceHookParameter concreteHookParameter)
        {
            // For a declarations object, the keys are the chart statements whose position no
            // longer matches their RootChartId.
            Dictionary<UStatement, int> mapOfChartsAndChangedIds = concreteHookParameter.GetMappingOfChangedIds();
            Dictionary<byte, byte> mapOfOldAndNewChartIds = GetAllRootChartsAndMapOfOldAndNewChartIds(mapOfChartsAndChangedIds, out IEnumerable<UChart> allRootCharts);

            // The rewrite is skipped when no program statement changed, in which case both the map
            // and the root chart list stay empty or null.
            if (mapOfOldAndNewChartIds.Count > 0 && allRootCharts != null)
            {
                foreach (UChart uChart in allRootCharts)
                {
                    // Only know-how-protected charts carry compile data that must be rewritten.
                    // Each one gets the full old-to-new id map.
                    if (uChart.IsChartKnowHowProtected)
                    {
                        ChartKhpPersistencyService.ChangeChartAndDoIdInCompileData(uChart, mapOfOldAndNewChartIds, null);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the statement map into old root chart id to new sequence id. For example, a chart
        /// with RootChartId 3 that is now at position 1 gives the entry 3→1. The root chart list
        /// comes from the container of the first program statement found.
        /// </summary>
        private Dictionary<byte, byte> GetAllRootChartsAndMapOfOldAndNewChartIds(Dictionary<UStatement, int> mapOfChartsAndChangedIds,
                                     out IEnumerable<UChart> allRootCharts)
        {
            Dictionary<byte, byte> mapOfOldAndNewChartIds = new Dictionary<byte, byte>();
            allRootCharts = null;
            foreach (var chartEntry in mapOfChartsAndChangedIds)
            {
                if (chartEntry.Key.IsProgramStatement)
                {
                    UChart uChart = chartEntry.Key.UChart;
                    if (allRootCharts == null)
                    {
                        allRootCharts = uChart.UChartContainer.RootUCharts;
                    }
                    // Dictionary.Add throws if two statements report the same RootChartId.
                    mapOfOldAndNewChartIds.Add(uChart.RootChartId, (byte)chartEntry.Value);
                }
            }
            return mapOfOldAndNewChartIds;
        }
    }

}
