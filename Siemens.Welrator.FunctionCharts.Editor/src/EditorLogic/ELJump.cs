/*
 * Wraps a jump-branch domain object as an editor element. It holds a step wrapper for the branch's
 * own step and a list of jump targets, each pairing a transition wrapper with an optional
 * target-step wrapper. It listens to the branch's jumps collection and, for each jump, to that
 * jump's target-step collection, and a change to either rebuilds the whole target list from the
 * domain model. Added and Removed hints on the jumps collection keep the per-jump subscriptions in
 * m_TargetCollections in line with the jumps. Dispose releases the target wrappers first, then the
 * subscribed collections, then the step wrapper.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    class ELJump : ELElement, IELJump
    {
        /// <summary>
        /// Rebuilt from scratch by InitJumpTargets, so entry i always belongs to the i-th jump of
        /// m_Jumps; the JumpTargets setter replaces the list that later rebuilds clear and fill.
        /// </summary>
        private IList<JumpTarget> m_Targets;
        private ELStep m_Step;

        private IDomainObjectCollection m_Jumps;
        /// <summary>
        /// Maps each jump domain object to the target-step collection subscribed for it, so a
        /// Removed hint or Dispose can unsubscribe and dispose exactly that collection.
        /// </summary>
        private Dictionary<IDomainObject, IDomainObjectCollection> m_TargetCollections;

        public IList<JumpTarget> JumpTargets
        {
            get { return m_Targets; }
            set { m_Targets = value; }
        }

        public override FunctionCharts.EditorKernel.Interfaces.ElementTypes ElementType
        {
            get { return ElementTypes.Jump; }
        }

        public override string Name
        {
            // A jump has no name of its own and takes the name of the branch's step wrapper.
            get { return m_Step.Name; }
        }

        public IELStep Step
        {
            get { return m_Step; }
        }



        public ELJump(ELSequence bl, IDomainObject jumpBranch, int index, IELEditor editor)
            :
            base(bl, jumpBranch, index, editor)
        {
            // The branch's step is wrapped with index 0, since it is reached through this jump
            // element rather than through the sequence's element chain.
            m_Step = new ELStep(bl, DomainObject.GetLinkedObject(DomainObjectIds.JumpBranch.Relations.Step), 0, editor);

            m_Jumps = DomainObject.GetLinkedObjects(DomainObjectIds.JumpBranch.Relations.Jumps, DomainCollectionKind.IncludingDeleted);
            m_Jumps.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(Jumps_CollectionChangedEvent);

            m_TargetCollections = new Dictionary<IDomainObject, IDomainObjectCollection>();
            m_Targets = new List<JumpTarget>();

            // Each jump already present gets its own target-step subscription here; jumps added
            // later are subscribed from Added hints in Jumps_CollectionChangedEvent.
            foreach (IDomainObject jump in m_Jumps)
            {
                AddCollectionChangedEvent(jump);
            }
   
            // The target list is built once here and afterwards only rebuilt by the two change
            // handlers.
            InitJumpTargets();
        }

        public override void Dispose()
        {
            // Transition and target step wrappers are disposed before the collections they were
            // built from are released.
            ClearTargets();

            // Unsubscribing before disposing stops a late change notification from rebuilding
            // wrappers on an element that is being torn down.
            m_Jumps.CollectionChangedEvent -= Jumps_CollectionChangedEvent;
            foreach (IDomainObjectCollection doc in m_TargetCollections.Values)
            {
                doc.CollectionChangedEvent -= Jump_CollectionChangedEvent;
                doc.Dispose();
            }

            m_Step.Dispose();
            m_Jumps.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Hints are applied before the rebuild, so the per-jump subscriptions and the new target
        /// list both match the current jumps; without hints the subscriptions stay as they are but
        /// the targets are still rebuilt.
        /// </summary>
        void Jumps_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // process hints
            if (e.Hints != null)
            {
                foreach (DomainObjectCollectionEventArgs hint in e.Hints)
                {
                    switch (hint.Reason)
                    {
                        case DomainObjectCollectionEventReason.Added:
                            AddCollectionChangedEvent(hint.Object);
                            break;
                        case DomainObjectCollectionEventReason.Removed:
                            // A Removed hint for a jump with no entry in m_TargetCollections is
                            // ignored by the TryGetValue check.
                            RemoveCollectionChangedEvent(hint.Object);
                            break;
                        default:
                            break;
                    }
                }
            }
            InitJumpTargets();
        }

        void Jump_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // A retargeted jump also raises an object-changed notification for the jump-target
            // property, which a change to the jumps collection alone does not.
            InitJumpTargets();
            OnObjectChanged("FunctionCharts.JumpTarget", true, false);
        }

        private void AddCollectionChangedEvent(IDomainObject jump)
        {
            // The jump's TargetStep relation is watched as a collection, so pointing a jump at
            // another step triggers a rebuild. Dictionary.Add throws if the same jump is
            // subscribed twice.
            IDomainObjectCollection doc = jump.GetLinkedObjects(DomainObjectIds.Jump.Relations.TargetStep, DomainCollectionKind.IncludingDeleted);
            doc.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(Jump_CollectionChangedEvent);
            m_TargetCollections.Add(jump, doc);
        }

        private void RemoveCollectionChangedEvent(IDomainObject jump)
        {
            IDomainObjectCollection doc;
            if (m_TargetCollections.TryGetValue(jump, out doc))
            {
                doc.CollectionChangedEvent -= Jump_CollectionChangedEvent;
                doc.Dispose();
                m_TargetCollections.Remove(jump);
            }
        }

        /// <summary>
        /// Disposes the current wrappers and creates new ones in m_Jumps order, which keeps target
        /// index i paired with jump i for SetTarget.
        /// </summary>
        private void InitJumpTargets()
        {
            ClearTargets();

            foreach (IDomainObject jump in m_Jumps)
            {
                JumpTarget target = new JumpTarget();
                IDomainObject step = jump.GetLinkedObject(DomainObjectIds.Jump.Relations.TargetStep);

                // A jump with no target step still yields an entry, with a null Target but a
                // transition wrapper.
                if (step == null)
                {
                    target.Target = null;
                }
                else
                {
                    target.Target = new ELStep(m_ParentSequence, step, 0, m_Editor);
                }
                // The transition wrapper is always created, because ClearTargets disposes
                // Transition without a null check.
                target.Transition =
                    new ELTransition(m_ParentSequence, jump.GetLinkedObject(DomainObjectIds.Jump.Relations.Transition), 0, m_Editor);
                m_Targets.Add(target);
            }
        }

        private void ClearTargets()
        {
            foreach (JumpTarget jt in m_Targets)
            {
                jt.Transition.Dispose();
                // Target is disposed only when it is present and disposable; the as-cast turns a
                // null Target into a skip.
                IDisposable targetStep = jt.Target as IDisposable;
                if (targetStep != null)
                {
                    targetStep.Dispose();
                }
            }
            // The list is emptied after disposal, so it never keeps wrappers that are already
            // disposed.
            m_Targets.Clear();
        }


        public override string ToString()
        {
            return "Jump " + Name;
        }


        /// <summary>
        /// Jumps may be inserted, with every repetition, only beside the jump targets.
        /// </summary>
        public override bool CanInsertJump(ClickLocation loc, out InsertRepetition canRepeat)
        {
            switch (loc.Area)
            {
                case ClickArea.JumpTargetLeft:
                case ClickArea.JumpTargetRight:
                    canRepeat = InsertRepetition.Horizontal | InsertRepetition.Vertical;
                    return true;
                default:
                    canRepeat = InsertRepetition.None;
                    return false;
            }
        }

        public override void InsertJump(ClickLocation loc, int repeat)
        {
        }

        public bool SetTarget(int index, ELStep step)
        {
            // An index past the end returns false without touching the model. Indexes follow the
            // m_Jumps order that InitJumpTargets also uses.
            if (index >= m_Jumps.Count)
                return false;

            IJump jump = m_Jumps[index] as IJump;
            IEsResult result = jump.SetTargetStep(step.DomainObject);
            // Only the model result is reported; m_Targets is not updated here and is rebuilt only
            // by the change handlers.
            return result.IsOK;
        }

    }
}
