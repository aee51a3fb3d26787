/*
 * Reacts to the deletion of chart objects. The check step records rewired connections, and the
 * execute step takes one of two paths. When the target-system data is the boolean true, it only
 * schedules removal of unused block types. Otherwise it skips whole-target and inner-object
 * deletions, may ask the user about know-how-protected root charts, then walks the deleted objects
 * in order so each wrapper runs its own delete logic, recording which kinds were removed. After
 * that walk it notifies parameter clients and queues follow-up work through the parameter's
 * RegisterCleanup instead of running it inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// Handles deletion of DCC primitives.
    /// </summary>
    internal class OnDeleteHook : AbstractHookHandler<OnDeleteHookParameter>
    {
        /// <summary>
        /// Passed as the second factory to CompoundFactory when PerformDeletionLogic builds
        /// connection wrappers.
        /// </summary>
        private readonly IDccObjectBLFactory m_ObjectBLFactory;

        /// <summary>All chart deletion via user DCC editing should pass this by the switch for protection sync.</summary>
        private const string s_KhpChartDeleteTargetSystemData = "KhpChartDelete";

        public OnDeleteHook(DccHookContext dccHookContext, IDccObjectBLFactory objectBLFactory, IUndoBreaker undoBreaker)
            : base(dccHookContext, undoBreaker)
        {
            m_ObjectBLFactory = objectBLFactory;
        }

        #region Template Methods

        /// <summary>
        /// Only stores state and always returns Ok: when the deletion comes from removing connected
        /// wiring pins, the deleted objects are kept on the shared hook context as rewired
        /// connections.
        /// </summary>
        protected override IEsResult CheckHookTemplate(IWorkingContext workingContext, OnDeleteHookParameter concreteHookParameter)
        {
            if (concreteHookParameter.HookCallContext == HookCallContext.ConnectedWiringPinsRemoved)
            {
                // ToList takes a snapshot, so later readers of RewiredConnections do not enumerate
                // the parameter's objects again.
                this.m_DccHookContext.RewiredConnections = concreteHookParameter.CfcObjects.ToList();
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// changeInfos is always set to a new List before branching, so the default path can cast
        /// it back and append to it, while the know-how-protection path leaves it empty.
        /// </summary>
        protected override IEsResult ExecuteHookTemplate(IWorkingContext workingContext, OnDeleteHookParameter hookParameter,
            bool collectChangeInfos, out IEnumerable<ChangeInfo> changeInfos)
        {
            changeInfos = new List<ChangeInfo>();
            UDriveObject uDriveObject = hookParameter.GetDriveObject(workingContext);

            // The type test comes first, so null, a string such as the KHP marker, or a boxed
            // false all take the default path.
            if (hookParameter.TargetSystemData is bool && (bool)hookParameter.TargetSystemData)
            {
                // a specialized way of dealing with DCC's in the know-how protection case
                return KhpExecuteHookTemplate(workingContext, hookParameter, uDriveObject);
            }
            else
            {
                // the default way of dealing with DCC's in the regular case.
                return this.DefaultExecuteHookTemplate(workingContext, hookParameter, uDriveObject, collectChangeInfos, (List<ChangeInfo>)changeInfos);
            }
        }

        protected override IModelContextProvider GetContextProvider(OnDeleteHookParameter concreteHookParameter,
            IWorkingContext workingContext, UDevice uDevice)
        {
            return new CFCModelContextProvider(workingContext, uDevice, concreteHookParameter.RegisterCleanup);
        }

        #endregion

        #region Default way of executing hooks
        /// <summary>
        /// Early exits come first: an empty object list, an entire-target deletion and an
        /// inner-object removal all return before any per-object deletion. Protected root charts
        /// may then cancel the whole operation. Only after that are the objects deleted one by one
        /// and the cleanups registered.
        /// </summary>
        private IEsResult DefaultExecuteHookTemplate(IWorkingContext workingContext, OnDeleteHookParameter hookParameter,
            UDriveObject driveObject, bool collectChangeInfos, IEnumerable<ChangeInfo> changeInfos)
        {
            // nothing to do?
            if (!hookParameter.CfcObjects.Any())
            {
                return SinamicsResult.Ok;
            }

            IDccCompatibleDevice dccDevice = hookParameter.GetDevice(workingContext);

            // EntireTargetDeletion: At this stage, we only handle the case, in which the drive object is part of a whole CFC target deletion.
            if (hookParameter.HookCallContext == HookCallContext.EntireTargetDeletion)
            {
                // Only the container's DCB library block types are handled here; the per-object
                // walk below never runs for this call context.
                return HandleEntireTargetDeletion(hookParameter, dccDevice);
            }
            else if (hookParameter.HookCallContext == HookCallContext.ChartInnerObjectRemoved)
            {
                // Some work on deletion of charts of the object might already have been done, even if the chart isn't
                // flagged for deletion, yet. Do nothing in this case.
                return SinamicsResult.Ok;
            }

            // Ask for protected chart combine deletion. We have to do it, as there are only connection delete events for partial chart deletion.
            var selectedProtectedUCharts = CollectChartsFromHookParameter(hookParameter, uChart => uChart.IsRootChart && uChart.IsChartKnowHowProtected);
            // The selection comes from a lazy iterator, so the chart filter runs again when
            // CheckAndDeleteAllChartsProtectedTogether enumerates it.
            if (selectedProtectedUCharts.Any())
            {
                // A marker string means this deletion was started by
                // CheckAndDeleteAllChartsProtectedTogether itself, so the group check and its
                // dialog are skipped for that nested call.
                if (hookParameter.TargetSystemData == null ||
                    hookParameter.TargetSystemData.ToString() != s_KhpChartDeleteTargetSystemData)
                {
                    if (!CheckAndDeleteAllChartsProtectedTogether(selectedProtectedUCharts, workingContext))
                    {
                        // When the user declines, a silent cancellation result is returned and
                        // none of the per-object delete logic in this hook runs.
                        return new SinamicsResult(SinamicsResultCode.SilentOperationCancelled);
                    }
                }
            }

            // A progress scope is opened only when enabled, with one step per deleted object;
            // otherwise progress is null and the null-conditional update in PerformDeletionLogic
            // does nothing.
            using (IProgress progress = hookParameter.ProgressEnabled ? (ProgressServiceAccess.GetFromWorkingContext(workingContext)).BeginProgress(
                 new BeginProgressParameters { Steps = hookParameter.CfcObjects.Count() })
                : null)
            {
                BicoHandler bicoHandler = BicoHandler.GetHandler(workingContext, dccDevice.CoreObject);
                // Runs before PerformDeletionLogic, so bico-related assignments are already
                // acknowledged on the shared handler when their connections are deleted during the
                // walk.
                ProtectAgainstAssignmentDoubleDeletion(hookParameter, bicoHandler);

                // Collects parameter changes made by the individual OnDelete calls; clients are
                // notified once, only after the whole walk succeeds.
                var changeTracker = new ParameterChangeNotifier(workingContext, driveObject);

                IEsResult resultOperation = PerformDeletionLogic(hookParameter, workingContext, changeTracker, progress,
                        driveObject, dccDevice.CoreObject, collectChangeInfos, (List<ChangeInfo>)changeInfos);
                // On failure, client notification and all cleanup registration below are skipped.
                if (!resultOperation.IsOK)
                {
                    return resultOperation;
                }

                // need to notify parameter clients about deleted db parameters
                changeTracker.NotifyParameterClientsIfNecessary();

                // need to cleanup dcb block types after deletion is done.
                if (hookParameter.DeletedObjectType.HasFlag(OnDeleteHookParameter.DeletedType.ChartContainer) ||
                    hookParameter.DeletedObjectType.HasFlag(OnDeleteHookParameter.DeletedType.Chart) ||
                    hookParameter.DeletedObjectType.HasFlag(OnDeleteHookParameter.DeletedType.Block))
                {
                    // DeletedObjectType was filled in by PerformDeletionLogic, so these checks
                    // reflect the kinds actually walked. For example, deleting a single block sets
                    // only Block, which is still enough to schedule the block-type cleanup.
                    hookParameter.RegisterCleanup(() =>
                    {
                        CleanUpUnusedDcbBlockTypes(workingContext, driveObject);
                    });
                }

                // RootChart is set only for programs whose UChart is a root chart, so deleting
                // just a subchart leaves the time-slice settings untouched.
                if (hookParameter.DeletedObjectType.HasFlag(OnDeleteHookParameter.DeletedType.RootChart))
                {
                    hookParameter.RegisterCleanup(() =>
                                                  {
                                                      RtgTimeSliceSettings.GetOrCreate(driveObject.CoreObject, workingContext).OnChartSequenceChanged();
                                                  });
                }

                return resultOperation;
            }
        }
        #endregion

        #region KHP mode

        /// <summary>
        /// Perform a minimal set of clean-ups to be performed even if there's no complete deletion of the device.
        /// </summary>
        private static IEsResult KhpExecuteHookTemplate(IWorkingContext workingContext, OnDeleteHookParameter hookParameter,
                                                        UDriveObject driveObject)
        {
            // Unlike the default path, no per-object delete logic, notification or progress runs
            // here; only the unused-type cleanup is deferred.
            hookParameter.RegisterCleanup(() => CleanUpUnusedDcbBlockTypes(workingContext, driveObject));
            return SinamicsResult.Ok;
        }
        #endregion

        /// <summary>
        /// Walks the objects in order and dispatches on their domain type to the matching wrapper's
        /// OnDelete. For each one it ORs the deleted kind into the parameter and, when requested,
        /// appends change infos. It stops at the first failed result and returns it; otherwise the
        /// final result is Ok.
        /// </summary>
        private IEsResult PerformDeletionLogic(OnDeleteHookParameter context,
                                              IWorkingContext workingContext,
                                              ParameterChangeNotifier parameterChangeNotifier,
                                              IProgress progress,
                                              UDriveObject uDriveObject,
                                              ICoreObject deviceCoreObj,
                                              bool collectChangeInfos,
                                              List<ChangeInfo> onlineChangeInfos)
        {
            IEsResult result = SinamicsResult.Ok;
            BicoHandler bicoHandler = BicoHandler.GetHandler(workingContext, deviceCoreObj);
            // Pins created through this factory are wrapped in PostCfcDeletionCorrectingPin, which
            // is given the parameter's cleanup registrar; the connection wrappers below are built
            // through this factory.
            IESObjectWrapperFactory factory = new CompoundFactory(
                    new DynamicESObjectWrapperFactory(TargetSystemResolver.HackInBLServiceProvider(workingContext, () => deviceCoreObj).GetService<IESObjectWrapperFactory>()).WithObjectPrototype<IPin>((domainObject, a) => new PostCfcDeletionCorrectingPin(context.RegisterCleanup, new CfcPin(domainObject, a, true))), m_ObjectBLFactory);
            bool relevantForTech = false;
            // Starts at -1 because it is incremented at the top of each pass, so the first object
            // reports progress step 0.
            int index = -1;
            foreach (IDomainObject domainObject in context.CfcObjects)
            {
                ++index;

                // Objects of any other type match no case and keep the previous Ok result, but
                // they still count toward progress and the tech-trace check.
                switch (domainObject.GetObjectType().Id)
                {
                    case DomainObjectIds.VariableRoot.Type:
                        UBlock uBlock = new UBlock(domainObject);
                        result = uBlock.OnDelete(workingContext, parameterChangeNotifier);
                        context.DeletedObjectType |= OnDeleteHookParameter.DeletedType.Block;
                        if (collectChangeInfos)
                        {
                            onlineChangeInfos.AddRange(ChangeInfoFactory.CreateDeletionInfo(uBlock));
                        }
                        break;
                    case DomainObjectIds.VariableMember.Type:
                        UBlockPin uBlockPin = new UBlockPin(domainObject);
                        result = uBlockPin.OnDelete(workingContext, parameterChangeNotifier);
                        break;
                    case DomainObjectIds.Program.Type:
                        UChart uChart = new UChart(domainObject);
                        context.DeletedObjectType |= OnDeleteHookParameter.DeletedType.Chart;
                        if (uChart.IsRootChart)
                        {
                            context.DeletedObjectType |= OnDeleteHookParameter.DeletedType.RootChart;
                        }
                        result = uChart.OnDelete(workingContext, parameterChangeNotifier);
                        break;
                    case DomainObjectIds.Resource.Type:
                        UChartContainer uChartContainer = new UChartContainer(domainObject);
                        result = uChartContainer.OnDelete(workingContext, parameterChangeNotifier);
                        context.DeletedObjectType |= OnDeleteHookParameter.DeletedType.ChartContainer;
                        break;
                    case DomainObjectIds.InputAssignment.Type:
                    // Both assignment directions are deleted through the same connection wrapper,
                    // built by the compound factory rather than constructed directly, and receive
                    // the hook call context and bico handler.
                    case DomainObjectIds.OutputAssignment.Type:
                        UConnection uConnection = (UConnection)factory.CreateConnection(domainObject);
                        result = uConnection.OnDelete(context.HookCallContext, bicoHandler);
                        if (collectChangeInfos)
                        {
                            onlineChangeInfos.AddRange(ChangeInfoFactory.CreateDeletionInfo(uConnection));
                        }
                        break;
                    // Text blocks have no delete logic here; they only contribute change infos.
                    case DomainObjectIds.TextBlock.Type:
                        UTextBlock uTextBlock = new UTextBlock(domainObject);
                        if (collectChangeInfos)
                        {
                            onlineChangeInfos.AddRange(ChangeInfoFactory.CreateDeletionInfo(uTextBlock));
                        }
                        break;
                }

                // The flag only accumulates: once a block, pin or chart is seen, later objects
                // cannot clear it.
                relevantForTech = relevantForTech || IsDeleteTechTraceRelevant(domainObject);

                progress?.Update(new UpdateParameters { Step = index });

                // Checked after the progress update, so a failing object still advances the
                // progress step before the walk stops.
                if (!result.IsOK)
                {
                    return result;
                }
            }
            if (relevantForTech)
            {
                // notify that structure of chart diagram changes and register it to be executed after an undo
                NotificationPublisher.FirePinStructureChangeNotification(workingContext, uDriveObject.CoreObject);
                // Only the first object is registered; First cannot fail here, because the flag
                // can only be true if the loop visited at least one object.
                UndoRedoNotifier.RegisterForUndoRedo(workingContext, context.CfcObjects.First<IDomainObject>());
            }
            return result;
        }

        /// <summary>
        /// Registers the clearing of the handler's undead-assignment list as a cleanup. It then
        /// marks each deleted input or output assignment whose sink is a block pin that is a bico
        /// as undead on the shared bico handler. Assignments with no sink or with a sink of another
        /// type are left alone.
        /// </summary>
        private static void ProtectAgainstAssignmentDoubleDeletion(OnDeleteHookParameter context, BicoHandler bicoHandler)
        {
            context.RegisterCleanup(bicoHandler.ClearListOfUndeadAssignments);

            foreach (IDomainObject deletedCfcObject in context.CfcObjects)
            {
                IDomainObjectType objectType = deletedCfcObject.GetObjectType();
                if (objectType.Id == DomainObjectIds.InputAssignment.Type ||
                    objectType.Id == DomainObjectIds.OutputAssignment.Type)
                {
                    IDomainObject destinationPin;
                    if (objectType.Id == DomainObjectIds.InputAssignment.Type)
                    {
                        destinationPin = deletedCfcObject.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);
                    }
                    else
                    {
                        destinationPin = deletedCfcObject.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);
                    }
                    if (destinationPin != null && destinationPin.IsTypeOf(DomainObjectIds.VariableMember.Type))
                    {
                        UBlockPin destinationUBlockPin = new UBlockPin(destinationPin);
                        if (destinationUBlockPin.IsBico)
                        {
                            bicoHandler.AcknowledgeAssignmentAsUndead(deletedCfcObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs as a deferred cleanup. It first deletes block types in the drive object's chart
        /// container that are neither already deleted nor instantiated. Then it deletes unused DCB
        /// library instances, and finally each parent container of those instances that has no
        /// block type instances left. A missing chart container skips only the first step.
        /// </summary>
        private static void CleanUpUnusedDcbBlockTypes(IWorkingContext workingContext, UDriveObject driveObject)
        {
            UChartContainer uChartContainer = driveObject.GetUResource(workingContext);

            if (uChartContainer != null)
            {
                foreach (UBlockType uBlockType in uChartContainer.UBlockTypes)
                {
                    if (!uBlockType.DomainObject.IsDeleted &&
                        !uBlockType.IsInstanciated)
                    {
                        uBlockType.DomainObject.Delete();
                    }
                }
            }

            // A set, so each parent container is checked once even when several of its instances
            // were removed.
            HashSet<ICoreObject> dccBlockTypeContainers = new HashSet<ICoreObject>();
            foreach (ICoreObject unusedLibraryInstance in LibraryHelpers.GetUnusedDcbLibraryInstanceObjects(driveObject))
            {
                dccBlockTypeContainers.Add(unusedLibraryInstance.GetParent());
                unusedLibraryInstance.Delete();
            }

            foreach (ICoreObject dccBlockTypeContainer in dccBlockTypeContainers)
            {
                UDcbBlockTypeContainer uDcbBlockTypeContainer =
                    new UDcbBlockTypeContainer(dccBlockTypeContainer);
                if (!uDcbBlockTypeContainer.HasBlockTypeInstances())
                {
                    uDcbBlockTypeContainer.Delete();
                }
            }
        }

        /// <summary>
        /// True only for block pins, blocks and charts; these kinds trigger the pin-structure
        /// notification and undo/redo registration in PerformDeletionLogic.
        /// </summary>
        private static bool IsDeleteTechTraceRelevant(IDomainObject domainObject)
        {
            var objectTypeId = domainObject.GetObjectType().Id;

            if (objectTypeId == DomainObjectIds.VariableMember.Type)
            {
                return true;
            }
            if (objectTypeId == DomainObjectIds.VariableRoot.Type)
            {
                return true;
            }
            if (objectTypeId == DomainObjectIds.Program.Type)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if all charts are deleted together. Asks the user if not.
        /// </summary>
        private static bool CheckAndDeleteAllChartsProtectedTogether(IEnumerable<UChart> selectedProtectedUCharts,
                                                                     IWorkingContext workingContext)
        {
            var groupValidator = new ChartGroupOperations(selectedProtectedUCharts);

            // When the group validator reports further protected charts outside the selection, the
            // user must confirm deleting them too. OK deletes them through the function-charts
            // frame, tagged with the KHP marker. Cancel returns false so the caller cancels
            // silently.
            var unselectedProtectedCharts = groupValidator.CheckEncryptionIDInconsistenciesOutside();
            // does the user also wanted to delete the references outside?
            if (unselectedProtectedCharts.Any())
            {
                var result = MessageBox.Show(
                    ChartKhpResources.WarningDialog_UnselectedAutoDeletion_MessageHeader,
                    ChartKhpResources.WarningDialog_UnselectedAutoDeletion_MessageBody,
                    ChartKhpResources.WarningDialog_UnselectedAutoDeletion_Caption,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning);
                if (result.MessageBoxDialogResult == MessageBoxDialogResult.OK)
                {
                    // Deleting the extra selected charts and the main charts
                    Utilities.LoadFunctionChartsFrame(workingContext).Delete(
                        unselectedProtectedCharts.Select(chart => chart.Program).Where(p => !p.IsDeleted).ToList(), //only delete a programm once
                        new DeletionParams() { TargetSystemData = s_KhpChartDeleteTargetSystemData });
                }
                else
                {
                    return false;
                }
            }
            // Also true when nothing outside the selection is affected, so the caller goes on
            // without showing a dialog.
            return true;
        }

        /// <summary>
        /// Goes through the parameter and collects all action chart objects
        /// </summary>
        private static IEnumerable<UChart> CollectChartsFromHookParameter(OnDeleteHookParameter concreteHookParameter, Func<UChart, bool> predicate)
        {
            // Iterator method: lazily yields a new UChart for each object that is a chart and
            // satisfies the predicate, in the parameter's order.
            foreach (IDomainObject domainObject in concreteHookParameter.CfcObjects)
            {
                if (!UChart.IsChart(domainObject))
                {
                    continue;
                }
                UChart uChart = new UChart(domainObject);
                if (predicate(uChart))
                {
                    yield return uChart;
                }
            }
        }

        /// <summary>
        /// Always returns Ok; the library cleanup is skipped when the device's core object is
        /// itself already being deleted.
        /// </summary>
        private static IEsResult HandleEntireTargetDeletion(
            OnDeleteHookParameter hookParameter,
            IDccCompatibleDevice device)
        {
            if (!device.CoreObject.IsDeleting)
            {
                DeleteDcbExtLibBlockTypesFromDccBlockTypeContainer(hookParameter);
            }
            return SinamicsResult.Ok;
        }

        private static void DeleteDcbExtLibBlockTypesFromDccBlockTypeContainer(OnDeleteHookParameter hookParameter)
        {
            // Null when no chart container is among the deleted objects, in which case nothing is
            // done.
            UChartContainer deletedChartContainer = RetrieveDeletedChartContainer(hookParameter);
            if (deletedChartContainer == null)
            {
                return; // no chart container with block types involved
            }

            HashSet<ICoreObject> dccBlockTypeContainers = new HashSet<ICoreObject>();
            foreach (UBlockType blockType in deletedChartContainer.UBlockTypes)
            {
                // Only block types backed by a DCB instance object are affected. Each instance's
                // parent is remembered even if the instance is already being deleted; the
                // IsDeleting check only avoids calling Delete on it a second time.
                ICoreObject dcbBlockInstanceObject = blockType.DcbBlockInstanceObject;
                if (dcbBlockInstanceObject != null)
                {
                    dccBlockTypeContainers.Add(dcbBlockInstanceObject.GetParent());
                    if (!dcbBlockInstanceObject.IsDeleting)
                    {
                        dcbBlockInstanceObject.Delete();
                    }
                }
            }

            // Same pruning as in CleanUpUnusedDcbBlockTypes: a parent container is removed only
            // once it has no block type instances left.
            foreach (ICoreObject dccBlockTypeContainer in dccBlockTypeContainers)
            {
                UDcbBlockTypeContainer uDcbBlockTypeContainer =
                    new UDcbBlockTypeContainer(dccBlockTypeContainer);
                if (!uDcbBlockTypeContainer.HasBlockTypeInstances())
                {
                    uDcbBlockTypeContainer.Delete();
                }
            }
        }

        /// <summary>
        /// Returns a wrapper for the first chart container found among the deleted objects, or null
        /// when there is none; any later container never replaces that first result.
        /// </summary>
        private static UChartContainer RetrieveDeletedChartContainer(OnDeleteHookParameter hookParameter)
        {
            UChartContainer result = null;

            //search for a deleted CFC_ChartContainer in the delete hook event list. Only one should be there due to entire target delete event.
            foreach (IDomainObject domainObject in hookParameter.CfcObjects)
            {
                if (domainObject.GetObjectType().Id == DomainObjectIds.Resource.Type)
                {
                    if (result == null)
                    {
                        result = new UChartContainer(domainObject);
                    }
                    else
                    {
                        ArgumentForSQ.VerifyNotNull(result, $"More than one chart container was sent with an entire delete hook.");
                    }

                }
            }

            return result;
        }
    }
}
