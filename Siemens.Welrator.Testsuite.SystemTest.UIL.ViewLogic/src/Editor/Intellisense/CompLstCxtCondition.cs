using System;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// This class is for specifiing conditions for whether a context is active.
    /// </summary>
    internal abstract class CompLstCxtCondition
    {
        #region Properties

        /// <summary>
        /// Gets see if the condition currently matches.
        /// </summary>
        public abstract bool Matches { get; protected set; }

        #endregion

        /// <summary>
        /// Create an instance of CompLstCxtCondition depending on tree node and editor logic
        /// </summary>
        /// <typeparam name="TCond"> Type of instance</typeparam>
        /// <param name="nodeToCheck">Tree node to check.</param>
        /// <param name="editorLogic"><see cref="SystemTestLogic"/></param>
        /// <returns>The created condition.</returns>
        public static TCond CreateInstance<TCond>(PLINode nodeToCheck, SystemTestLogic editorLogic) where TCond : CompLstCxtCondition, new()
        {
            // TCond needs a parameterless constructor, so node and logic are assigned after
            // construction, before Matches is first read.
            var condition = new TCond();

            condition.NodeToCheck = nodeToCheck;
            condition.EditorLogic = editorLogic;

            return condition;
        }

        #region TrueCondition

        /// <summary>
        /// Gets the condition which always matches.
        /// </summary>
        public static CompLstCxtCondition TrueCondition
        {
            get
            {
                // Returns a new instance on every read.
                return new UTFCompLstCxtCondition_Any(true);
            }
        }
        #endregion

        #region FalseCondition

        /// <summary>
        /// Gets the condition which never matches.
        /// </summary>
        public static CompLstCxtCondition FalseCondition
        {
            get
            {
                return new UTFCompLstCxtCondition_Any(false);
            }
        }
        #endregion

        #region Combined

        /// <summary>
        /// Gets a condition which matches according to the given value.
        /// </summary>
        public static CompLstCxtCondition Combined(bool cond)
        {
            return new UTFCompLstCxtCondition_Any(cond);
        }
        #endregion

        #region Protected Files

        /// <summary>
        /// This class represents the condition which always match.
        /// Is needed for cases where no statement match.
        /// </summary>
        private class UTFCompLstCxtCondition_Any : CompLstCxtCondition
        {
            /// <summary>
            /// The result is fixed at construction, and no search takes place.
            /// </summary>
            public UTFCompLstCxtCondition_Any(bool anyCond)
            {
                this.Matches = anyCond;
            }

            public override bool Matches
            {
                get;
                protected set;
            }
        }
        #endregion

        #region Abstract Files
        /// <summary>
        /// Tree node to check.
        /// </summary>
        protected PLINode NodeToCheck {get; set; }

        /// <summary>
        /// EditorLogic of system test editor.
        /// </summary>
        protected SystemTestLogic EditorLogic { get; set; }
        #endregion
    }
}
