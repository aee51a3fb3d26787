/*
 * A jump branch holds one step and a list of jumps and is kept with at least one jump. Creating
 * it, or creating or deleting a child, triggers a deferrable maintenance job. When the jump list
 * is empty, the job adds a jump. The exception is a plain child deletion, where it moves its step
 * into the parent at the branch's own position and deletes the branch. Child create and delete
 * triggers are also passed up to the parent when the parent maintains consistency.
 */
using System;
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

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class JumpBranch : SequenceElement, IConsistencyMaintainer, IMaintenanceJob
    {
        private const int StepTypeId = 57;
        private const int JumpTypeId = 63;
        /// <summary>
        /// Relation holding the branch's step.
        /// </summary>
        private const int StepRelationId = 62501;
        /// <summary>
        /// Relation holding the branch's jumps; the maintenance job tests its first entry.
        /// </summary>
        private const int JumpsRelationId = 62502;
        /// <summary>
        /// Parent relation listing elements; used to find this branch's index when its step is
        /// moved out.
        /// </summary>
        private const int ParentElementsRelationId = 51501;

        #region Types
        public JumpBranch() { }

        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            public override IEsResult CreateDomainObject(HookContext hookContext)
            {
                return InitDomainObject(new JumpBranch(), hookContext);
            }
        }

        [DomainMeta.Implements(StepRelationId)]
        private sealed class StepRelation : DomainRelation
        {
            #region implIController

            public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.JumpBranchData.Relations.Step);
            }

            #endregion
        }

        [DomainMeta.Implements(JumpsRelationId)]
        private sealed class JumpsRelation : DomainRelation
        {
            /// <summary>
            /// Of the two relations here, only the jumps relation overrides SequenceId, returning
            /// its own id.
            /// </summary>
            public override int SequenceId
            {
                get
                {
                    return JumpsRelationId;
                }
            }

            public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.JumpBranchData.Relations.Jumps);
            }
        }

        #endregion Types

        #region overridden - DomainObject
        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            switch (objectParams.TypeId)
            {
                case StepTypeId:
                    return new Step.Builder(objectParams, this, StepRelationId);
                case JumpTypeId:
                    return new Jump.Builder(objectParams, this, JumpsRelationId);
                default:
                    return base.GetChildBuilder(objectParams);
            }
        }
        #endregion

        #region implIConsistencyMaintainer

        void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, System.Collections.Generic.IEnumerable<object> involvedObjects)
        {
            // Create and both child triggers schedule this branch's job. Only the child bits go on
            // to the parent, and only when the parent implements IConsistencyMaintainer.
            Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.CreateChild | MaintenanceTriggers.DeleteChild));
            (Parent as IConsistencyMaintainer)?.MaintainConsistency(triggers & (MaintenanceTriggers.CreateChild | MaintenanceTriggers.DeleteChild), involvedObjects);
        }

        #endregion

        #region implIMaintenanceJob

        bool IMaintenanceJob.Deferrable
        {
            get { return true; }
        }

        System.Collections.Generic.IEnumerable<object> IMaintenanceJob.GetInconsistentObjects()
        {
            return new JumpBranch[] { this };
        }

        IEsResult IMaintenanceJob.Execute(object args)
        {
            if (IsDeleted)
                return Welrator.FunctionCharts.Logic.Common.EsResult.OK;

            // Add mandatory Jump
            if (MicroObject.GetLinkedObject(MicroModel.JumpBranchData.Relations.Jumps, 0) == null)
            {
                // args carries the triggers the job was started with. Only the exact value
                // DeleteChild dissolves the branch; a combined value such as Create | DeleteChild
                // creates a jump instead.
                MaintenanceTriggers triggers = (MaintenanceTriggers)args;
                if (triggers == MaintenanceTriggers.DeleteChild) // move step into the parent sequence
                {
                    DomainObject child = GetLinkedObject(StepRelationId);
                    if (child != null)
                    {
                        // The step is moved to the index the branch holds in the parent: a branch
                        // at index 2 puts its step at 2. If the move fails, the branch is kept and
                        // the failure returned.
                        int pos = DomainHelper.IndexOf(Parent, ParentElementsRelationId, this);
                        Logic.Interfaces.CopyMoveParams param = new Logic.Interfaces.CopyMoveParams(new DomainObject[] { child }, Parent, pos);
                        IEsResult resl = DomainCopyMove.Move(false, param);
                        if (!resl.IsOK)
                            return resl;
                    }
                    // The branch is deleted whether or not it had a step.
                    return Delete();
                }

                // Otherwise the missing jump is created internally, and a failure is returned.
                DomainCreator creator = new DomainCreator(false, Logic.Interfaces.HookCallContext.Internal);
                IEsResult result = creator.CreateInstance(this, new ObjectParams(JumpTypeId));
                if (!result.IsOK)
                    return result;
            }
            return Welrator.FunctionCharts.Logic.Common.EsResult.OK;
        }
        #endregion
    }
}
