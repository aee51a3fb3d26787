/*
 * Decides whether charts may be copied, cut or pasted, and carries the operation out through the
 * cut and copy handlers. OnCopy first requires change permission unless the call is a paste. A
 * non-execute mode only runs the supportability check on the sources. In execute mode it pairs
 * copies with sources, rejects a sub-chart landing as a root chart or a first source outside the
 * drive target system, and hands the pairs to CutHandler or CopyHandler. Only after that succeeds
 * does it fire a pin structure change notification and register the destination with
 * UndoRedoNotifier.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CopyPaste;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal static class OnCopyHook
    {
        private const string s_KhpChartCopyTargetSystemDataSemaphore = "KhpChartCopy";

        public static IEsResult OnCopy(HookMode mode, ICopyHookContext context, IWorkingContext workingContext)
        {
            // Paste calls skip the privilege check, but copy and cut without MayRequestChange fail
            // here, before the mode is looked at, so even the check pass is refused.
            if (context.CallContext != HookCallContext.Paste
                && !DccPrivilegeChecker.MayRequestChange(workingContext))
            {
                return new SinamicsResult(SinamicsResultCode.Error_UserHasInsufficientPermission);
            }

            // Any mode other than Execute is a check pass: it only reports whether the sources may
            // be copied and changes no objects.
            if (mode != HookMode.Execute)
            {
                return IsChartCopySupported(context);
            }

            IEsResult result = SinamicsResult.Ok;

            var destToSourceMap = GetDestToSourceMap(context);

            // When no copy is a chart, chart block or chart container, the map is empty and the
            // hook returns Ok without acting.
            if (destToSourceMap == null || destToSourceMap.Count == 0)
            {
                return result;
            }

            if (IsSubchartCopiedAsRootchart(destToSourceMap))
            {
                return SinamicsResult.OperationNotSupported;
            }

            // Only the first enumerated pair is used, both for the target-system check and for the
            // notification at the end.
            var pair = destToSourceMap.First();
            // Map values come from context.Sources, so this object is the first source and the
            // check below tests where that source lives.
            IDomainObject destinationDomObj = pair.Value;

            if (!TargetSystemResolver.IsDomainObjectUnderSinamics(destinationDomObj))
            {
                result = SinamicsResult.ErrorTargetSystemIncompatible;
                return result;
            }

            // Cut passes only the map to CutHandler; every other call context goes to CopyHandler,
            // which also gets the hook context. A failure in either returns at once, so no
            // notification is fired.
            if (context.CallContext == HookCallContext.Cut)
            {
                var cutHandler = new CutHandler(workingContext);
                result = cutHandler.ExecuteCut(destToSourceMap);
                if (!result.IsOK)
                {
                    return result;
                }
            }
            else
            {
                var copyHandler = new CopyHandler(workingContext, context, destToSourceMap);
                result = copyHandler.DoCopy();

                if (!result.IsOK)
                {
                    return result;
                }
            }

            // The key is the copied object; its type decides whether NotifyTechTraceIfCopyRelevant
            // does anything.
            IDomainObject destinationChart = pair.Key;
            NotifyTechTraceIfCopyRelevant(workingContext, context, destinationChart);

            return result;
        }

        /// <summary>
        /// Currently we only support chart copy &amp; paste.
        /// ChartBlock copy &amp; paste is not supported because they are shared between arbitrary charts.
        /// </summary>
        private static IEsResult IsChartCopySupported(ICopyHookContext context)
        {
            // Without FolderParams or without items the check passes. Sources that are not charts
            // are skipped, so chart blocks are not refused here.
            if (!(context.FolderParams is null) && context.Count > 0)
            {
                for (var i = 0; i < context.Count; i++)
                {
                    if (UChart.IsChart(context.Sources[i]))
                    {
                        var sourceChart = new UChart(context.Sources[i]);
                        if (!sourceChart.IsRootChart)
                        {
                            // Sub-chart is not supported for copy paste.
                            return SinamicsResult.OperationNotSupported;
                        }

                        if (sourceChart.IsChartKnowHowProtected)
                        {
                            // Searches the parents for a Declarations object that differs from the
                            // source chart's own container's Declarations, so a paste into the
                            // same container skips the name test.
                            IDomainObject existingDeclarationsDom = context.Parents.FirstOrDefault(declarationsDomObj => declarationsDomObj.IsTypeOf((int)DomainObjectTypeId.Declarations) && !(declarationsDomObj.Equals(sourceChart.UChartContainer.Declarations)));
                            if (!(existingDeclarationsDom is null))
                            {
                                // The parent of that Declarations object is read as the target
                                // chart container. Names are compared with case-sensitive Equals:
                                // a protected root chart "A" pasted where a root chart "A" exists
                                // is refused, whereas "a" passes.
                                var existingRootCharts = new UChartContainer(existingDeclarationsDom.GetParent()).RootUCharts;
                                if (existingRootCharts.Any(rootchart => rootchart.Name.Equals(sourceChart.Name)))
                                {
                                    // Duplicate root-chart-name not allowed for idx-chart
                                    return SinamicsResult.OperationNotSupported;
                                }
                            }
                        }
                    }
                }
            }

            return SinamicsResult.Ok;
        }

        private static Dictionary<IDomainObject, IDomainObject> GetDestToSourceMap(ICopyHookContext context)
        {
            var destToSourceMap = new Dictionary<IDomainObject, IDomainObject>();
            DomainObjectTypeId[] supportedToCopyTypeIds = { DomainObjectTypeId.Chart, DomainObjectTypeId.ChartBlock, DomainObjectTypeId.ChartContainer };
            // Copies[i] is paired with Sources[i] by index. Add throws if the same copy object
            // occurs twice.
            for (var i = 0; i < context.Copies.Count; i++)
            {
                if (supportedToCopyTypeIds.Contains((DomainObjectTypeId)context.Copies[i].GetObjectType().Id))
                {
                    destToSourceMap.Add(context.Copies[i], context.Sources[i]);
                }
            }

            return destToSourceMap;
        }

        private static bool IsSubchartCopiedAsRootchart(Dictionary<IDomainObject, IDomainObject> destChartsToSourceCharts)
        {
            if (destChartsToSourceCharts is null)
            {
                return false;
            }

            foreach (KeyValuePair<IDomainObject, IDomainObject> item in destChartsToSourceCharts)
            {
                // Only pairs whose copy is a chart are checked; a source sub-chart whose copy is a
                // root chart makes the whole operation unsupported.
                if (UChart.IsChart(item.Key))
                {
                    var destChart = new UChart(item.Key);
                    var sourceChart = new UChart(item.Value);
                    if (destChart.IsRootChart && !sourceChart.IsRootChart)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static void NotifyTechTraceIfCopyRelevant(IWorkingContext workingContext, ICopyHookContext context, IDomainObject domainObject)
        {
            // Only chart and chart block copies trigger the notification and undo registration;
            // chart container copies do neither.
            switch ((DomainObjectTypeId)domainObject.GetObjectType().Id)
            {
                case DomainObjectTypeId.ChartBlock:
                case DomainObjectTypeId.Chart:
                    // The drive object is resolved from the first copy in the context, not from
                    // the object passed in.
                    UDriveObject driveObject = GetDriveObjectFromICopyHookContext(context);
                    NotificationPublisher.FirePinStructureChangeNotification(workingContext, driveObject.CoreObject);
                    UndoRedoNotifier.RegisterForUndoRedo(workingContext, domainObject);
                    break;
            }
        }

        private static UDriveObject GetDriveObjectFromICopyHookContext(ICopyHookContext context)
        {
            return new UDriveObject(NavigationHelper.GetDriveObject(context.Copies[0]));
        }


        /// <summary>
        /// If the first copy is a chart, its own container is returned. Otherwise the copy is cast
        /// to IServiceProvider to obtain a working context, and the resource of the first copy's
        /// drive object is returned.
        /// </summary>
        private static UChartContainer GetDestinationChartContainer(this ICopyHookContext copyHookContext)
        {
            IDomainObject destinationObject = copyHookContext.Copies[0];
            if (UChart.IsChart(destinationObject))
            {
                return new UChart(destinationObject).UChartContainer;
            }

            IWorkingContext workingContext = Utilities.GetWorkingContext((IServiceProvider)destinationObject);
            return GetDriveObjectFromICopyHookContext(copyHookContext).GetUResource(workingContext);
        }
    }
}
