/*
 * Tests the editor tree around one node for a node of a given type, which is how completion
 * contexts decide whether they apply. CreateInstance sets the node and the editor logic. The
 * generic subclass runs its search lazily on the first read of Matches or MatchingNode and caches
 * the result. Subclasses only choose the start, the step kind and the neighbour function in
 * InitializeSearch. The static members give fixed results for contexts that decide by other code.
 */
using System;

using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal abstract class CompLstCxtCondition
    {
        public abstract bool Matches { get; protected set; }

        /// <summary>
        /// The new() constraint lets this factory build any subclass and set its protected
        /// properties in the initializer.
        /// </summary>
        public static TCond CreateInstance<TCond>(PLINode nodeToCheck, ApplicationTestLogic editorLogic)
            where TCond : CompLstCxtCondition, new()
        {
            TCond instance = new()
            {
                NodeToCheck = nodeToCheck,
                EditorLogic = editorLogic
            };
            return instance;
        }

        /// <summary>
        /// Each read creates a new instance whose result is fixed.
        /// </summary>
        public static CompLstCxtCondition TrueCondition
        {
            get
            {
                return new UTFCompLstCxtCondition_Any(true);
            }
        }

        public static CompLstCxtCondition FalseCondition
        {
            get
            {
                return new UTFCompLstCxtCondition_Any(false);
            }
        }

        public static CompLstCxtCondition Combined(bool cond)
        {
            return new UTFCompLstCxtCondition_Any(cond);
        }

        protected PLINode NodeToCheck { get; set; }

        protected ApplicationTestLogic EditorLogic { get; set; }

        protected CompLstCxtCondition()
        { }

        private class UTFCompLstCxtCondition_Any : CompLstCxtCondition
        {
            public UTFCompLstCxtCondition_Any(bool anyCond)
            {
                // Setting Matches in the constructor fixes the result, and no search is ever run
                // for this class.
                Matches = anyCond;
            }

            public override bool Matches { get; protected set; }
        }
    }

    internal abstract class CompLstCxtCondition<T> : CompLstCxtCondition
        where T : PLINode
    {
        #region PROTECTED INSTANCE PROPERTIES

        protected enum EnSearchStart
        {
            WithCurrent,
            WithNext,
        }

        protected enum EnSearchStep
        {
            Current,
            One,
            Recursive
        }

        /// <summary>
        /// Set by InitializeSearch and read only by this class during Search.
        /// </summary>
        protected EnSearchStart SearchStart { private get; set; }

        protected EnSearchStep SearchStep { private get; set; }

        protected Func<PLINode> SearchStepNextNode { private get; set; }

        /// <summary>
        /// Das Node aus der Condition. Kann null sein!
        /// </summary>
        public T MatchingNode
        {
            get
            {
                // Runs the search if it has not run yet, so reading MatchingNode alone is enough
                // to trigger it.
                MatchCondition();
                return m_matchinNode;
            }
        }

        public override bool Matches
        {
            get
            {
                return MatchCondition();
            }
            // A value set here counts as a finished match, so a later read never searches.
            protected set
            {
                m_matched = value;
                m_matchDone = true;
            }
        }
        #endregion

        #region PROTECTED INSTANCE METHODS

        protected abstract void InitializeSearch();

        private bool PrepareResult(T matchingNode)
        {
            m_matchinNode = matchingNode;
            return m_matchinNode is not null;
        }

        private T Search(EnSearchStart startWith, EnSearchStep searchStep, Func<PLINode> getNextNodeToCheck)
        {
            // With no start node there is nothing to search, so the result is null.
            if (NodeToCheck is null) return null;

            T matchingNode;
            if (startWith == EnSearchStart.WithCurrent)
            {
                // WithCurrent lets the start node itself match, while WithNext skips it.
                matchingNode = NodeToCheck as T;
            }
            else
            {
                matchingNode = null;
            }

            // With One, exactly one step is taken; with Recursive, steps repeat until a node
            // matches or the walk reaches null.
            if (searchStep != EnSearchStep.Current && matchingNode is null)
            {
                do
                {
                    // Each step overwrites NodeToCheck, and the step functions read NodeToCheck,
                    // so the walk advances from the last visited node and the original start node
                    // is lost.
                    NodeToCheck = getNextNodeToCheck();
                    matchingNode = NodeToCheck as T;
                } while (searchStep == EnSearchStep.Recursive && matchingNode is null && NodeToCheck is not null);
            }

            return matchingNode;
        }

        /// <summary>
        /// Da null als ungültiges Node behandelt wird, dürfen die verwendeten Propertys benutzt werden
        /// ohne vorher auf null prüfen zu müssen.
        /// Da alle verwendeten Propertys hier im Code-Behind überschrieben werden können, ist ein null-Return
        /// auch nicht gültig und muß daher unterbunden werden.
        /// Es sollte jetzt eine Exception geworfen werden, oder auf false zurück gegeben werden.
        /// </summary>
        private bool InitializeMatchCondition()
        {
            InitializeSearch();
            return PrepareResult(Search(SearchStart, SearchStep, SearchStepNextNode));
        }

        private bool MatchCondition()
        {
            // Runs the search at most once. A null start node yields false without calling
            // InitializeSearch.
            if (m_matchDone == false && m_matchinNode is null)
            {
                if (NodeToCheck is not null)
                {
                    m_matched = InitializeMatchCondition();
                }
                else
                {
                    m_matched = false;
                }

                m_matchDone = true;
            }
            return m_matched;
        }
        #endregion

        #region PRIVATE MEMBERS

        private T m_matchinNode;

        private bool m_matched;

        private bool m_matchDone;
        #endregion
    }

    internal class CompLstCxtMatch_IsDirectlyRightOf<T> : CompLstCxtCondition<T>
        where T : PLINode
    {
        protected override void InitializeSearch()
        {
            SearchStart = EnSearchStart.WithCurrent;
            SearchStep = EnSearchStep.One;
            SearchStepNextNode = () =>
            {
                // Matches when the node is T or its previous non-whitespace edit node is, for
                // example a dot just before the caret.
                return NodeToCheck.PrevNonWhitespaceEdit;
            };
        }
    }

    internal class CompLstCxtMatch_IsDirectlyBelowOf<T> :
        CompLstCxtCondition<T>
        where T : PLINode
    {
        protected override void InitializeSearch()
        {
            // Skips the node itself, so only its direct parent is tested.
            SearchStart = EnSearchStart.WithNext;
            SearchStep = EnSearchStep.One;
            SearchStepNextNode = () =>
            {
                return NodeToCheck.Parent;
            };
        }
    }

    /// <summary>
    /// Bei der Klasse muß immer das Eltern-Node an Search übergeben werden.
    /// </summary>
    internal class CompLstCxtMatch_IsDirectlyAboveOf<T> :
        CompLstCxtCondition<T>
        where T : PLINode
    {
        protected override void InitializeSearch()
        {
            // Moves to the last child first, then walks back through non-whitespace siblings until
            // one is T. A childless or null node gives no match.
            NodeToCheck = NodeToCheck?.LastChild;
            SearchStart = EnSearchStart.WithCurrent;
            SearchStep = EnSearchStep.Recursive;
            SearchStepNextNode = () =>
            {
                return NodeToCheck?.PrevNonWhitespaceSib;
            };
        }
    }
}
