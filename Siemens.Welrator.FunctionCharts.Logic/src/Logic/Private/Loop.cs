/*
 * A loop owns an embedded step sequence and one mandatory transition. The sequence is a transient
 * object created in the constructor, parented to the loop and kept in sync on ApplyData. It is
 * exposed through the Sequence property, the SequenceRelation and common object id resolution.
 * Link targets typed as sequences are redirected into it, and so are untyped targets, unless the
 * source is the loop's own transition. Consistency triggers create a missing transition and pass
 * creation on to the sequence.
 */
using Siemens.Welrator.FunctionCharts.Targets;
using System.Collections.Generic;
using ObjectParams = Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams;
using HookContext = Siemens.Welrator.FunctionCharts.Logic.Private.CreateHookContext;
using IEsResult = Siemens.Welrator.ES.ErrorHandling.IEsResult;
using IDomainObject = Siemens.Welrator.ES.Interfaces.IDomainObject;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class Loop : SequenceElement, IConsistencyMaintainer, IMaintenanceJob
    {
        /// <summary>
        /// Target type id treated as unknown in ResolveLinkTarget.
        /// </summary>
        private const int UnknownTypeId = -1;
        private const int StepSequenceTypeId = 51;
        private const int NestedSequenceTypeId = 52;
        private const int TransitionTypeId = 58;
        private const int SequenceRelationId = 61501;
        private const int TransitionRelationId = 61502;

        #region Types
        /// <summary>
        /// Dependent-type byte of the sequence; it is given to the transient and matched in
        /// ResolveCommonObjectId.
        /// </summary>
        public const byte CommonObjectId_Sequence = 1;

        public Loop()
        {
            // The sequence is built here, so every loop has it before any data is applied.
            m_Sequence = new StepSequenceTransient(CommonObjectId_Sequence);
            m_Sequence.ApplyParent(this);
        }

        #region overridden - DomainObject
        public override void ApplyData(DomainImplementation implementation, object data)
        {
            base.ApplyData(implementation, data);
            // After the base applies the data, the dependent sequence is synced from the same
            // data.
            DomainFactory.SyncDependentObject(this, m_Sequence, data);
        }

        public override object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
        {
            if (dependentType == CommonObjectId_Sequence)
                return Sequence;
            return base.ResolveCommonObjectId(reader, dependentType);
        }

        public override DomainObject ResolveLinkTarget(DomainObject linkSource, int targetTypeId)
        {
            // A sequence-typed target always resolves to the sequence. For an unknown type, any
            // source other than this loop's own transition goes to the sequence; this loop's
            // transition falls through to the base.
            if (targetTypeId == StepSequenceTypeId || targetTypeId == NestedSequenceTypeId)
                return Sequence;
            else if (targetTypeId == UnknownTypeId)
                if(linkSource.DomainType.Id != TransitionTypeId || !linkSource.Equals(GetLinkedObject(TransitionRelationId)))
                    return Sequence;
            return base.ResolveLinkTarget(linkSource, targetTypeId);
        }

        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            switch (objectParams.TypeId)
            {
                case TransitionTypeId:
                    return new Transition.Builder(objectParams, this, TransitionRelationId);
                default:
                    return base.GetChildBuilder(objectParams);
            }
        }
        #endregion
        #endregion

        #region Members

        /// <summary>
        /// Readonly, so the loop keeps one sequence instance for its whole lifetime.
        /// </summary>
        private readonly StepSequenceTransient m_Sequence;

        public StepSequence Sequence
        {
            get
            {
                return m_Sequence;
            }
        }
        #endregion

        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            public override IEsResult CreateDomainObject(HookContext hookContext)
            {
                return InitDomainObject(new Loop(), hookContext);
            }
        }

        [DomainMeta.Implements(SequenceRelationId)]
        private sealed class SequenceRelation : DomainRelation
        {
            /// <summary>
            /// This relation is not backed by micro data; it returns the loop's in-memory sequence.
            /// </summary>
            public override DomainObject GetLinkedObject(DomainObject obj)
            {
                return ((Loop)obj).Sequence;
            }
        }


        [DomainMeta.Implements(TransitionRelationId)]
        private sealed class TransitionRelation : DomainRelation
        {
            #region implIController
 
            public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.LoopData.Relations.Transition);
            }
 
            #endregion
        }

       #region implIConsistencyMaintainer

        void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects)
        {
            // Create and DeleteChild schedule the loop's own job. The sequence receives only the
            // Create bit, with no involved objects.
            Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.DeleteChild));
            (Sequence as IConsistencyMaintainer).MaintainConsistency(triggers & MaintenanceTriggers.Create, null);
        }

        #endregion

        #region implIMaintenanceJob

        bool IMaintenanceJob.Deferrable
        {
            get { return true; }
        }

        IEnumerable<object> IMaintenanceJob.GetInconsistentObjects()
        {
            return new Loop[] { this };
        }

        /// <summary>
        /// A deleted loop is left alone; otherwise a missing transition is created internally and a
        /// failure is returned.
        /// </summary>
        IEsResult IMaintenanceJob.Execute(object args)
        {
            if (IsDeleted)
                return Welrator.FunctionCharts.Logic.Common.EsResult.OK;

            // Add mandatory Transition
            if (MicroObject.GetLinkedObject(MicroModel.LoopData.Relations.Transition) == null)
            {
                DomainCreator creator = new DomainCreator(false, Logic.Interfaces.HookCallContext.Internal);
                IEsResult result = creator.CreateInstance(this, new ObjectParams(TransitionTypeId));
                if (!result.IsOK)
                    return result;
            }
            return Welrator.FunctionCharts.Logic.Common.EsResult.OK;
        }
        #endregion
    }
}
