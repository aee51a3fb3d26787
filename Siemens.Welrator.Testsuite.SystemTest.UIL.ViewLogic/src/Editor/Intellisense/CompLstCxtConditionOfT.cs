using System;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// Finds a node of type T from NodeToCheck, as set up by InitializeSearch in the subclass. The
    /// result is computed once and then cached.
    /// </summary>
    internal abstract class CompLstCxtCondition<T> : CompLstCxtCondition where T : PLINode
    {
        /// <summary>
        /// Enumeration for start of searching nodes
        /// </summary>
        protected enum EnSearchStart
        {
            /// <summary>
            /// Start with current node
            /// </summary>
            WithCurrent,
            /// <summary>
            /// Start with next or previous node depending on search direction
            /// </summary>
            WithNext
        }

        /// <summary>
        /// Enumeration for steps of searching next or previous node
        /// </summary>
        protected enum EnSearchStep
        {
            /// <summary>
            /// Checks NodeToCheck only, without stepping.
            /// </summary>
            Current,
            /// <summary>
            /// Search one node within direction
            /// </summary>
            One,

            /// <summary>
            /// Search all nodes within direction until node found which matches condition
            /// </summary>
            Recursive
        }

        /// <summary>
        /// Node found which match condition
        /// </summary>
        private T m_matchinNode;

        /// <summary>
        /// Indicates whether result is true
        /// </summary>
        private bool m_matched = false;
        /// <summary>
        /// Indicates whether result is done
        /// </summary>
        private bool m_matchDone = false;

        protected EnSearchStart SearchStart
        {
            private get;
            set;
        }
        protected EnSearchStep SearchStep
        {
            private get;
            set;
        }
        protected Func<PLINode> SearchStepNextNode
        {
            private get;
            set;
        }
        public T MatchingNode
        {
            get
            {
                // Evaluates the condition first, so MatchingNode is filled on first access.
                this.MatchCondition();
                return this.m_matchinNode;
            }
        }

        public override bool Matches
        {
            get
            {
                return this.MatchCondition();
            }
            protected set
            {
                // Setting Matches fixes the result and prevents any later search.
                this.m_matched = value;
                this.m_matchDone = true;
            }
        }
        #region Method for Inherit
        /// <summary>
        /// Initialize the Search depending of sub class<see cref="CompLstCxtCondition"/>
        /// </summary>
        protected abstract void InitializeSearch();
        #endregion

        private bool PrepareResult(T matchingNode)
        {
            this.m_matchinNode = matchingNode;
            return this.m_matchinNode != null;
        }

        /// <summary>
        /// Search node fullfil condition<see cref="CompLstCxtCondition"/>
        /// </summary>
        /// <param name="startWith"><see cref="EnSearchStart"/></param>
        /// <param name="searchStep"><see cref="EnSearchStep"/></param>
        /// <param name="getNextNodeToCheck">Function returning the next node to check.</param>
        /// <returns>The found node, otherwise null.</returns>
        private T Search(EnSearchStart startWith, EnSearchStep searchStep, Func<PLINode> getNextNodeToCheck)
        {
            if (this.NodeToCheck == null) return null;
            T found = (startWith == EnSearchStart.WithCurrent)
                        ? this.NodeToCheck as T
                        : null;

            // A node already matching at the start is returned without stepping. With One exactly
            // one step is taken; with Recursive stepping goes on until a T is found or the nodes
            // run out.
            if (searchStep != EnSearchStep.Current && found == null)
            {
                do
                {
                    // NodeToCheck is overwritten as the search moves, which is why the result is
                    // cached rather than searched again.
                    this.NodeToCheck = getNextNodeToCheck();
                    found = this.NodeToCheck as T;
                    if (searchStep != EnSearchStep.Recursive) break;
                }
                while ((found == null) && (this.NodeToCheck != null));
            }

            return found;
        }
        /// <summary>
        /// Initializes the search and determines the matching node.
        /// </summary>
        /// <returns>True if a matching node was found, otherwise false.</returns>
        private bool InitializeMatchCondition()
        {
            this.InitializeSearch();
            return this.PrepareResult(this.Search(this.SearchStart, this.SearchStep, this.SearchStepNextNode));
        }


        /// <summary>
        /// Determines whether the condition matches.
        /// </summary>
        /// <returns>True if the condition matches, otherwise false.</returns>
        private bool MatchCondition()
        {
            // Runs the search at most once; with no node to check the result is false.
            if (!this.m_matchDone)
            {
                if (this.m_matchinNode == null)
                {
                    if (this.NodeToCheck != null)
                    {
                        this.m_matched = this.InitializeMatchCondition();
                    }
                    else
                    {
                        this.m_matched = false;
                    }

                    this.m_matchDone = true;
                }
            }

            return this.m_matched;
        }
    }
}
