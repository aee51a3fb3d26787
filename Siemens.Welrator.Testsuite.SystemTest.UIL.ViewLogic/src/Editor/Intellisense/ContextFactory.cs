using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// Provides context creation for different types of context.
    /// This class holds an Instance of the last context provided.
    /// </summary>
    internal class ContextFactory
    {
        private readonly SystemTestLogic m_EditorLogic;
        private readonly ISemanticDataProvider m_TargetDataProvide;

        internal ContextFactory(SystemTestLogic editorLogic, ISemanticDataProvider targetDataProvider)
        {
            this.m_EditorLogic = editorLogic;
            this.m_TargetDataProvide = targetDataProvider;
        }

        /// <summary>
        /// Creates an instance of a context.
        /// </summary>
        /// <remarks>
        /// The currently created instance is stored in CurrentInstance.
        /// </remarks>
        internal BaseContext CreateInstance(ChangeRange crTarget, bool startedByShortCut)
        {
            // If insert a new Node for each context is necessary it has be inserted in the constructioun remparly too.
            List<BaseContext> contextList = new List<BaseContext>
            {
                new SuppressContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new ChildMemberContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new WaitArgumentContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new WaitStatementContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new AssertArgumentContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new AssertMethodContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new AssertStatementContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new AssignStatementContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new StepSectionContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new AliasStatementContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new VarSectionContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut),
                new DefaultContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, startedByShortCut)
            };

            // Order decides, since the first matching context wins. SuppressContext takes
            // precedence. DefaultContext matches whenever a node is left of the caret, so it must
            // stay last. All contexts are constructed before any is tested.
            foreach (BaseContext ctxt in contextList)
            {
                if (ctxt.MatchCondition.Matches)
                {
                    return this.CurrentInstance = ctxt;
                }
            }
            // Nothing matches only when there is no node left of the caret; the first entry,
            // SuppressContext, is then returned.
            return this.CurrentInstance = contextList[0];
        }

        /// <summary>
        /// Gets the current instance of context.
        /// This property always contains the last context this factory created.
        /// </summary>
        internal BaseContext CurrentInstance
        {
            get;
            private set;
        }

        /// <summary>
        /// Force the creation of default context
        /// </summary>
        /// <param name="crTarget">Range where to right change.</param>
        /// <returns>The created default context.</returns>
        internal BaseContext CreateDefaultInstance(ChangeRange crTarget)
        {
            // Passed as started by shortcut, so DefaultContext always computes its range, even
            // with no text left of the caret.
            this.CurrentInstance = new DefaultContext(this.m_EditorLogic, crTarget, this.m_TargetDataProvide, true);
            return this.CurrentInstance;
        }

        /// <summary>
        /// Reset the current context to null.
        /// After calling this function the current context can't be propertly accessed.
        /// </summary>
        internal void Reset()
        {
            this.CurrentInstance = null;
        }
    }
}
