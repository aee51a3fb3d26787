/*
 * Chooses the completion context for a change range by building one candidate of each kind and
 * keeping the first whose condition matches. The chosen context stays in CurrentInstance until the
 * next call to CreateInstance or CreateDefaultInstance, or until Reset.
 */
using System.Collections.Generic;

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class ContextFactory
    {
        internal ContextFactory(ApplicationTestLogic editorLogic, ITargetDataProvider targetDataProvider)
        {
            m_EditorLogic = editorLogic;
            m_TargetDataProvide = targetDataProvider;
        }

        internal BaseContext CreateInstance(ChangeRange crTarget, bool startedByShortCut)
        {
            // The list order is the priority: when several contexts match, the earlier one wins.
            // SuppressContext is tested first and DefaultContext, whose condition is always true,
            // last. All candidates are constructed on every call, before any condition is checked.
            List<BaseContext> contextCandidates = new()
            {
                new SuppressContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new ArrayMemberContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new ChildMemberContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new RunArgumentContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new RunStatementContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new AssertArgumentContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new AssertMethodsContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new AssertStatementContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new AssignStatementContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new StepSectionContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new AliasStatementContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new VarSectionContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut),
                new DefaultContext(m_EditorLogic, crTarget, m_TargetDataProvide, startedByShortCut)
            };

            // Checking stops at the first match, so the conditions of later candidates are not
            // evaluated.
            foreach (BaseContext contextCandidate in contextCandidates)
            {
                if (contextCandidate.MatchCondition.Matches)
                {
                    return CurrentInstance = contextCandidate;
                }
            }

            // should never happen because DefaultContext matches anyway
            return CurrentInstance = contextCandidates[0];
        }

        internal BaseContext CurrentInstance { get; private set; } = null;

        internal BaseContext CreateDefaultInstance(ChangeRange crTarget)
        {
            // Passes true as startedByShortCut, so the default context builds a range even when
            // nothing stands left of the caret.
            CurrentInstance = new DefaultContext(m_EditorLogic, crTarget, m_TargetDataProvide, true);
            return CurrentInstance;
        }

        internal void Reset()
        {
            CurrentInstance = null;
        }

        private readonly ApplicationTestLogic m_EditorLogic;

        private readonly ITargetDataProvider m_TargetDataProvide;
    }
}
