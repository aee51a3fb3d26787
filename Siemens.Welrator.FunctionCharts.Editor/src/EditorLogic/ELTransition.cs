/*
 * Models a transition in a sequence for the chart editor, using the same click-area scheme as
 * ELStep with mirrored rules. A sequence may be inserted on any of the six side areas with
 * vertical repetition. A jump may be inserted on any of them with no neighbour check. Alternatives
 * go on the left and simultaneous branches on the right, and both need a preceding element. When a
 * sequence is inserted at an open end of the chain through a top or center area, DoInsertSequence
 * starts a branch sequence instead of inserting between neighbours.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    #region ELTransition

    internal class ELTransition : ELElement, IELTransition
    {
        /// <summary>
        /// Prefix for GetHeaderText; for example, Name T1 gives "Transition - T1".
        /// </summary>
        static string TransitionText = "Transition";

        #region EditorKernel.Interfaces

        public override ElementTypes ElementType => ElementTypes.Transition;

        #endregion

        public ELTransition( ELSequence bl, IDomainObject domObj, int index, IELEditor editor ) :
            base( bl, domObj, index, editor )
        {
        }

        public override string GetHeaderText()
        {
            return TransitionText + " - " + Name;
        }

        #region EditorKernel.Interfaces

        public override bool CanInsertSequence( ClickLocation loc, out InsertRepetition canRepeat )
        {
            // convetion: 
            // for inserting a sequence an existing sequence must already exists!
            // so if you move over transition precending or following transitions there definetely must exists sequences
            // remark: every click location has to repeat!
            switch (loc.Area)
            {
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    canRepeat = InsertRepetition.Vertical;
                    return true;
            }
            // Any area other than the six side areas.
            canRepeat = InsertRepetition.None;
            return false;
        }

        public override bool CanInsertAlternative(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // convetion: 
            // for inserting an alternative a precending step must already exists!
            // so if you move over transition following transitions there definetely must exists a precending step
            // remark: the click location (following transitions) do not have to repeat!
            if (Prev != null)
            {
                switch (loc.Area)
                {
                    case ClickArea.CenterLeft:
                    case ClickArea.TopLeft:
                    case ClickArea.BottomLeft:
                        canRepeat = InsertRepetition.Vertical;
                        return true;
                }
            }
            canRepeat = InsertRepetition.None;
            return false;
        }

        public override bool CanInsertSimultaneous(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // convetion: 
            // for inserting an simultaneous a precending step must already exists!
            // so if you move over transition preceding transitions there definetely must exists a precending step
            // remark: the click location (preceding transitions) do not have to repeat!
            if (Prev != null)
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

        public override bool CanInsertLoop(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Mirrors ELStep: the right side needs a following step and the left side a preceding
            // step. canRepeat stays None either way.
            canRepeat = InsertRepetition.None;
            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    if (Next is ELStep)
                        return true;
                    break;

                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    if (Prev is ELStep)
                        return true;
                    break;
            }
            return false;
        }
        /// <summary>
        /// Accepts every side area, without checking neighbours.
        /// </summary>
        public override bool CanInsertJump(ClickLocation loc, out InsertRepetition canRepeat)
        {
            // Jumps never repeat here. The six cases share one return, and the blank line does not
            // end the group.
            canRepeat = InsertRepetition.None;
            switch (loc.Area)
            {
                case ClickArea.CenterRight:
                case ClickArea.CenterLeft:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:

                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    return true;
            }
            return false;
        }
        public override bool DoInsertSequence(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            switch (loc.Area)
            {
                // A top or center area at an open end branches off instead. For example, TopLeft
                // with no Prev calls DoInsertBranchSequence with a false flag, and CenterLeft with
                // a true flag.
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                    if (Prev == null)
                        return DoInsertBranchSequence(this, repeat, loc.Area == ClickArea.CenterLeft);
                    prev = Prev;
                    next = this;
                    break;
                // Bottom areas always insert between neighbours, even when Prev is null.
                case ClickArea.BottomLeft:
                    prev = Prev;
                    next = this;
                    break;
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                    // In this branch the area is CenterRight or TopRight, so the third argument is
                    // false.
                    if (Next == null)
                        return DoInsertBranchSequence(this, repeat, loc.Area == ClickArea.CenterLeft);
                    prev = this;
                    next = Next;
                    break;
                // Same as BottomLeft on the other side: there is no branch path, and Next may be
                // null.
                case ClickArea.BottomRight:
                    prev = this;
                    next = Next;
                    break;
            }

            // Any other area reaches the base with (null, null).
            return base.DoInsertSequence(prev, next, repeat);
        }

        public override bool DoInsertAlternative(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            switch (loc.Area)
            {
                // Left areas only, matching CanInsertAlternative: the insert goes between Prev and
                // this transition.
                case ClickArea.CenterLeft:
                case ClickArea.TopLeft:
                case ClickArea.BottomLeft:
                    prev = Prev;
                    next = this;
                    break;

            }

            return base.DoInsertAlternative(prev, next, repeat);
        }

        public override bool DoInsertSimultaneous(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            switch (loc.Area)
            {
                // Right areas only, matching CanInsertSimultaneous: the insert goes between this
                // transition and Next.
                case ClickArea.CenterRight:
                case ClickArea.TopRight:
                case ClickArea.BottomRight:
                    prev = this;
                    next = Next;
                    break;

            }

            return base.DoInsertSimultaneous(prev, next, repeat);
        }

        public override bool DoInsertJump(ClickLocation loc, int repeat)
        {
            ELElement prev = null;
            ELElement next = null;

            switch (loc.Area)
            {
                // Same mapping as ELStep.DoInsertJump. CanInsertJump checks no neighbours, so Prev
                // or Next may be null here.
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

            switch (loc.Area)
            {
                // The step neighbours that CanInsertLoop requires are not checked again here.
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
            // Separated by a single space, unlike GetHeaderText, so Name T1 gives "Transition T1".
            return "Transition " + Name;
        }

        #endregion
    }
	#endregion
}
