/*
 * A jump points to a target step and owns one mandatory transition. SetTargetStep checks a
 * candidate step and runs a SequenceHookContext prepare/execute pair around the change. Unless it
 * is only checking, it replaces the link. The IJump entry points first run a write check, and the
 * real change also runs inside a monitor write context that commits or aborts on the result.
 * Creation and child deletion trigger a deferrable maintenance job that adds a transition when
 * none exists. While events are enabled, a data listener turns transition link changes into a
 * scheduled attribute hint.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using ObjectParams = Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams;
using HookContext = Siemens.Welrator.FunctionCharts.Logic.Private.CreateHookContext;
using IEsResult = Siemens.Welrator.ES.ErrorHandling.IEsResult;
using IDomainObject = Siemens.Welrator.ES.Interfaces.IDomainObject;
using IJump = Siemens.Welrator.FunctionCharts.Logic.Interfaces.IJump;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class Jump : DomainObject, IJump, IConsistencyMaintainer, IMaintenanceJob
    {
        /// <summary>
        /// Type id of transition children, used both to pick the child builder and to create the
        /// mandatory transition.
        /// </summary>
        private const int TransitionTypeId = 58;
        /// <summary>
        /// Relation that aggregates the transition child; OnDataChanged also raises it as the
        /// attribute hint id.
        /// </summary>
        private const int TransitionRelationId = 63501;
        /// <summary>
        /// Relation holding the target step; SetTargetStep keeps at most one link in it.
        /// </summary>
        private const int TargetStepRelationId = 63502;
        /// <summary>
        /// Step attribute compared against StepKind.Initial, because an initial step cannot be a
        /// jump target.
        /// </summary>
        private const int StepKindAttributeId = 57004;

        #region Types
        public Jump() { }

        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            public override IEsResult CreateDomainObject(HookContext hookContext)
            {
                return InitDomainObject(new Jump(), hookContext);
            }
        }

        [DomainMeta.Implements(TransitionRelationId)]
        private sealed class TransitionRelation : DomainRelation
        {
            #region implIController

            public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.JumpData.Relations.Transition);
            }

            #endregion
        }

        [DomainMeta.Implements(TargetStepRelationId)]
        private sealed class TargetStepRelation : DomainRelation
        {
            #region implIController

            public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.JumpData.Relations.TargetStep);
            }

            #endregion
        }
        #endregion Types

        #region overridden - DomainObject
        public override bool IsDeleteEnabled()
        {
            return true;
        }

        public override IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            SfcDeleteHandler deleteHandler = new SfcDeleteHandler(deleteSet);
            // The handler gets the micro object and the monitor; OK is returned whatever it does.
            deleteHandler.PrepareElement(MicroObject, Monitor);
            return Welrator.FunctionCharts.Logic.Common.EsResult.OK;
        }

        protected override void EnableEvent()
        {
            base.EnableEvent();
            // The listener is added after base enable and removed before base disable, so it is
            // only registered while base events are on.
            AddDataEventListener(OnDataChanged);
        }

        protected override void DisableEvent()
        {
            RemoveDataEventListener(OnDataChanged);
            base.DisableEvent();
        }

        protected override Siemens.Automation.Basics.DataBinding.IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerJump(this);
        }

        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            int typeId = objectParams.TypeId;
            switch (typeId)
            {
                // Transition children are aggregated under the transition relation; every other
                // type falls back to the base builder.
                case TransitionTypeId:
                    return new Transition.Builder(objectParams, this, TransitionRelationId);
                default:
                    return base.GetChildBuilder(objectParams);
            }
        }
        #endregion

        #region implIJump

        /// <summary>
        /// A null target is allowed and clears the link. A non-null target must be a non-initial
        /// Step that is not deleted and lies in the same Sequencer as this jump. With checkOnly,
        /// only the checks and hook preparation run, and nothing is touched or relinked.
        /// ExecuteHook's result is returned in both modes.
        /// </summary>
        public IEsResult SetTargetStep(bool checkOnly, IDomainObject targetStep, Welrator.FunctionCharts.Logic.Interfaces.HookCallContext callContext)
        {
            Step step = targetStep as Step;

            if (targetStep != null)
            {
                // do basic checks
                if (step == null || Welrator.FunctionCharts.Logic.Interfaces.StepKind.Initial.Equals(step.GetAttribute(StepKindAttributeId)))
                    return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.InvalidArgument, "Invalid target step object");

                if (step.IsDeleted)
                    return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ReferencingDeletedObject);

                // The enclosing Sequencers are compared; a step from another sequencer gives
                // TargetObjectNotExisting rather than InvalidArgument.
                if (!step.Find<Sequencer>(true).Equals(Find<Sequencer>(true)))
                    return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.TargetObjectNotExisting);
            }

            TargetProxy targetSystem = GetTargetSystem();
            SequenceHookContext hookContext = new SequenceHookContext(this, TargetStepRelationId, -1, -1);
            // The hook is prepared before any change, so a failure here leaves the program
            // untouched and the links unchanged.
            IEsResult result = hookContext.PrepareHook(targetSystem, callContext, checkOnly);
            if (!result.IsOK)
                return result;

            if (!checkOnly)
            {
                // Touching the active program comes before relinking; if it fails, the old target
                // link stays in place.
                result = Touch(AccessArea.ActiveProgram, null);
                if (!result.IsOK)
                    return result;

                // All existing links are removed first, so a new step replaces the old one and a
                // null step leaves the relation empty.
                RemoveLinks(TargetStepRelationId);
                if (step != null)
                    InsertLink(TargetStepRelationId, step);
            }

            return hookContext.ExecuteHook();
        }

        Welrator.ES.ErrorHandling.IEsResult IJump.CanSetTargetStep(Welrator.ES.Interfaces.IDomainObject targetStep)
        {
            // The write check runs first; then the change is only tried as a dry run, with
            // checkOnly set, in the External call context.
            Welrator.ES.ErrorHandling.IEsResult readCheckResult = WriteCheck(AccessArea.ActiveProgram);
            if (!readCheckResult.IsOK)
                return readCheckResult;
            return SetTargetStep(true, targetStep, HookCallContext.External);
        }

        Welrator.ES.ErrorHandling.IEsResult IJump.SetTargetStep(Welrator.ES.Interfaces.IDomainObject targetStep)
        {
            Welrator.ES.ErrorHandling.IEsResult readCheckResult = WriteCheck(AccessArea.ActiveProgram);
            if (!readCheckResult.IsOK)
                return readCheckResult;
            // The change runs inside a write context given this jump and the target, and
            // CommitOrAbort decides on the outcome from the result.
            using (OperationMonitor.WriteContext writeContext = Monitor.EnterWriteContext(OperationConstraints.None, args: (this, targetStep)))
            {
                IEsResult result = SetTargetStep(false, targetStep, HookCallContext.External);
                return writeContext.CommitOrAbort(result);
            }
        }

        #endregion

        #region implIConsistencyMaintainer

        void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects)
        {
            // Only the Create and DeleteChild bits reach the job; any other trigger bits are
            // masked away.
            Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.DeleteChild));
        }

        #endregion

        #region implIMaintenanceJob

        bool IMaintenanceJob.Deferrable
        {
            get { return true; }
        }

        IEnumerable<object> IMaintenanceJob.GetInconsistentObjects()
        {
            return new Jump[] { this };
        }

        /// <summary>
        /// A deleted jump is left alone. Otherwise a transition is created, through an internal
        /// DomainCreator, only when the micro object has none, and the creator's result is
        /// returned.
        /// </summary>
        IEsResult IMaintenanceJob.Execute(object args)
        {
            if (IsDeleted)
                return Welrator.FunctionCharts.Logic.Common.EsResult.OK;

            // Add mandatory Transition
            if (MicroObject.GetLinkedObject(MicroModel.JumpData.Relations.Transition) == null)
            {
                DomainCreator creator = new DomainCreator(false, Logic.Interfaces.HookCallContext.Internal);
                return creator.CreateInstance(this, new ObjectParams(TransitionTypeId));
            }
            return Welrator.FunctionCharts.Logic.Common.EsResult.OK;
        }
        #endregion

        #region event handling

        private void OnDataChanged(IDomainObject obj, DataEventSource.Reasons reasons,
            IEnumerable<Welrator.ES.Interfaces.DomainAttributeEventArgs> attributeChanges,
            IEnumerable<int> linkChanges)
        {
            // Only link changes that include the transition relation count; the hint is added to
            // the already scheduled hints and the event is scheduled again.
            if (((reasons & DataEventSource.Reasons.LinkChanged) != 0) && linkChanges.Contains(TransitionRelationId))
            {
                List<Welrator.ES.Interfaces.DomainAttributeEventArgs> hints = GetScheduledHints();
                DomainHelper.AddAttributeHint(hints, new Welrator.ES.Interfaces.DomainAttributeEventArgs(TransitionRelationId));
                ScheduleEvent(hints);
            }
        }
        #endregion
    }
}
