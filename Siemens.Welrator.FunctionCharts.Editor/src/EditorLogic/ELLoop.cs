/*
 * Wraps a loop domain object as an editor element that owns a nested sequence (the loop body) and
 * the transition that closes the loop. Both are built from the loop's relations in the constructor
 * and disposed with it. CanLoopToStep walks the parent sequence from its head towards this loop to
 * decide whether a given step comes before the loop.
 */
using System;

using Siemens.Automation.Basics.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    class ELLoop : ELElement, IELLoop
    {
        #region Member

        private ELSequence m_Sequence;
        private ELTransition m_Transition;

        #endregion

        #region Properties

        public IELSequence Sequence
        {
            get { return m_Sequence; }
        }

        public IELTransition Transition
        {
	        get { return m_Transition; }
        }

        public override EditorKernel.Interfaces.ElementTypes ElementType
        {
	        get { return ElementTypes.Loop; }
        }

        public override string Name
        {
	        // The loop takes its name from its closing transition.
	        get { return m_Transition.Name; }
        }
	    #endregion

        #region Methods

        public ELLoop(ELSfc sfc, ELSequence bl, IDomainObject domObj, int index, IELEditor editor)
            :
            base(bl, domObj, index, editor)
        {
            IDomainObject sequenceObj = domObj.GetLinkedObject(DomainObjectIds.Loop.Relations.Sequence);
            // The nested sequence gets this loop as its parent element, unlike the sequencer's
            // top-level sequence, which has none.
            m_Sequence = new ELSequence(sfc, this, sequenceObj, editor);
            IDomainObject transitionObj = domObj.GetLinkedObject(DomainObjectIds.Loop.Relations.Transition);
            // The closing transition is attached to the nested sequence, not the parent, and gets
            // index 0.
            m_Transition = new ELTransition(m_Sequence, transitionObj, 0, editor);
        }

        public override void Dispose()
        {
            m_Sequence.Dispose();
            m_Transition.Dispose();

            base.Dispose();
	    }

        public override string ToString()
        {
            return "Loop " + Name;
        }

        public bool CanLoopToStep(IELStep step)
        {
            bool canLoop = false;
            // Example: with a parent chain of Step A, Transition T, this loop, CanLoopToStep(A)
            // matches at the head and returns true. For a step placed after the loop, the walk
            // stops on reaching the loop and returns false.
            ELElement element = m_ParentSequence.First;
            while (!element.Equals(this))
            {
                if (step.Equals(element))
                {
                    canLoop = true;
                    break;
                }
                element = element.Next;
                // If the chain ends before reaching this loop, the result stays false.
                if (element == null)
                {
                    break;
                }
            }

            return canLoop;
        }

        public bool SetTarget(ELStep step)
        {
            return false;
        }
        #endregion
    }
}
