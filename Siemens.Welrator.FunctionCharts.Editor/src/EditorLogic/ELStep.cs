/*
 * Models a step in a sequence for the chart editor. Each CanInsert method maps a click area (three
 * on the left, three on the right) to whether an insert is allowed there and whether it repeats
 * vertically. The decision uses the step's type and its Prev and Next neighbours. Each matching
 * DoInsert method turns the same area into a (prev, next) pair, with this step on one side and a
 * neighbour on the other, and hands the pair to the ELElement base. The IELStep members expose the
 * step type and the enclosing loop.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    #region ELStep
    
    internal class ELStep : ELElement, IELStep
    {
        /// <summary>
        /// Prefix for GetHeaderText; for example, Name S1 gives "Step - S1".
        /// </summary>
        static string StepText = "Step";
        
        /// <summary>
        /// Set only by a constructor. It decides which side CanInsertSequence and CanInsertJump
        /// reject.
        /// </summary>
        private StepType m_StepType;

        #region EditorKernel.Interfaces

        public override ElementTypes ElementType
        {
            get { return ElementTypes.Step; }
        }

        #endregion

        public ELStep(ELSequence bl, IDomainObject domObj, int index, IELEditor editor) :
            base(bl, domObj, index, editor)
        {
            // Without an explicit type the step is NormalStep, which accepts both sides in
            // CanInsertSequence and CanInsertJump.
            m_StepType = StepType.NormalStep;
        }

        public ELStep(ELSequence bl, IDomainObject domObj, int index, StepType stepType, IELEditor editor) :
            base(bl, domObj, index, editor)
        {
            m_StepType = stepType;
        }

        public override string GetHeaderText()
        {
            return StepText + " - " + Name;
        }

        #region EditorKernel.Interfaces

        /// <summary>
        /// Start steps reject the left areas and End steps reject the right areas. Any
        /// other type accepts both, with repetition at the end.
        /// </summary>
        public override bool CanInsertSequence(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Preset so that every rejecting path reports no repetition.
            canRepeat = InsertRepetition.None;

            switch (loc.Area)
            {
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    // A start step accepts nothing before it. For example, StartStep with TopLeft
                    // returns false and canRepeat stays None.
                    if (m_StepType == StepType.StartStep)
                        return false;
                    canRepeat = InsertRepetition.Vertical;
                    return true;

                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    // An end step accepts nothing after it on the right side.
                    if (m_StepType == StepType.EndStep)
                        return false;
                    canRepeat = InsertRepetition.Vertical;
                    return true;

            }
            return false;
        }

        public override bool CanInsertAlternative(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Alternatives go on the right of a step and need a following element; ELTransition
            // places them on the left instead.
            if (Next != null)
            {
                switch (loc.Area)
                {
                    case ClickArea.CenterRight:
                    case ClickArea.TopRight:
                    case ClickArea.BottomRight:
                        canRepeat = InsertRepetition.Vertical;
                        return true;
                }
            }
            canRepeat = InsertRepetition.None;

            return false;
        }

        public override bool CanInsertSimultaneous(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Simultaneous branches go on the left of a step, yet it is Next, not Prev, that must
            // exist.
            if (Next != null)
            {
                switch (loc.Area)
                {
                    case ClickArea.TopLeft:
                    case ClickArea.BottomLeft:
                    case ClickArea.CenterLeft:
                        canRepeat = InsertRepetition.Vertical;
                        return true;
                }
            }
            canRepeat = InsertRepetition.None;
            return false;
        }

        public override bool CanInsertLoop(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // canRepeat stays None even when a loop is allowed.
            canRepeat = InsertRepetition.None;

            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    // A loop on the right needs a transition after the step, and a loop on the
                    // left needs one before it. ELTransition mirrors this rule with steps.
                    if (Next is ELTransition)
                        return true;
                    break;

                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    if (Prev is ELTransition)
                        return true;
                    break;
            }

            return false;
        }

        public override bool CanInsertJump(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Jumps never repeat. Besides the step-type check, each side needs an existing
            // neighbour: the right side needs Next, the left side needs Prev.
            canRepeat = InsertRepetition.None;

            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    if (m_StepType == StepType.EndStep)
                        return false;
                    if (Next == null)
                        return false;
                    return true;

                case ClickArea.CenterLeft:
                case ClickArea.BottomLeft:
                case ClickArea.TopLeft:
                    if (m_StepType == StepType.StartStep)
                        return false;
                    if (Prev == null)
                        return false;
                    return true;
            }
            // Not over this element.
            return false;
        }

        public override bool DoInsertSequence(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            // Right areas insert between this step and Next, and left areas between Prev and this
            // step. For example, in T1–S–T2 a TopRight click on S yields (S, T2). Next or Prev may
            // be null at the ends of the chain, and any other area passes null for both.
            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    prev = this;
                    next = Next;
                    break;

                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    prev = Prev;
                    next = this;
                    break;
            }

            return base.DoInsertSequence(prev, next, repeat);
        }

        public override bool DoInsertAlternative(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            // Only right areas set the pair, matching CanInsertAlternative; other areas pass
            // (null, null) to the base.
            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    prev = this;
                    next = Next;
                    break;
            }

            return base.DoInsertAlternative(prev, next, repeat);
        }

        public override bool DoInsertSimultaneous(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            // Only left areas set the pair, matching CanInsertSimultaneous.
            switch (loc.Area)
            {
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    prev = Prev;
                    next = this;
                    break;
            }

            return base.DoInsertSimultaneous(prev, next, repeat);
        }

        public override bool DoInsertJump(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            // Same area mapping as DoInsertSequence. The step-type and neighbour checks are made
            // in CanInsertJump, not here.
            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    prev = this;
                    next = Next;
                    break;
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    prev = Prev;
                    next = this;
                    break;
            }

            return base.DoInsertJump(prev, next, repeat);
        }

        public override bool DoInsertLoop(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            // Same mapping as above. Whether a transition borders the step is checked in
            // CanInsertLoop.
            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    prev = this;
                    next = Next;
                    break;
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    prev = Prev;
                    next = this;
                    break;
            }

            return base.DoInsertLoop(prev, next, repeat);
        }

        public override string ToString()
        {
            // No separator is added, so Name S1 gives "StepS1".
            return "Step" + Name;
        }

        #endregion

        #region IELStep

        public StepType StepType { get { return m_StepType; } }

        public bool IsFirstLoopStep
        {
            get
            {
                // Only a step with no predecessor can be the first loop step.
                if (Prev != null)
                    return false;

                // Walks two levels up the domain tree, and a missing parent at either level yields
                // false. The grandparent's object type id must equal 61.
                var par = DomainObject.GetParent();
                if (par == null)
                    return false;
                par = par.GetParent();
                if (par == null)
                    return false;
                return par.GetObjectType().Id == 61;
            }
        }

        public IELLoop GetLoop()
        {
            // The owner of the parent sequence; null when that owner is not an ELLoop.
            return m_ParentSequence.Parent as ELLoop;
        }

        #endregion
    }
	#endregion
}
