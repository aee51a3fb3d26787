/*
 * Routes the editor's completion requests to a ContextFactory built from the editor logic and the
 * target data provider. A range request creates a context for the caret. A data request reuses the
 * factory's current context, or builds a default one when there is none. Reset is passed to the
 * factory when SystemTestLogic ends completion mode.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal sealed class IntellisenseManager
    {
        #region Fields

        private readonly ContextFactory m_ContextFactory;
        #endregion

        #region IntellisenseManager

        internal IntellisenseManager(SystemTestLogic editorLogic, ISemanticDataProvider targetDataProvider)
        {
            m_ContextFactory = new ContextFactory(editorLogic, targetDataProvider);
        }

        #endregion

        #region Methods

        internal IntellisenseRange GetIntellisenseRange(ChangeRange crTarget, bool startByShortcut)
        {
            return m_ContextFactory.CreateInstance(crTarget, startByShortcut).IntellisenseRange;
        }

        internal IntellisenseData GetIntellisenseData(ChangeRange crTarget)
        {
            // When CurrentInstance is null, for example when no range request came first, a
            // default context is built from crTarget.
            var activeContext = m_ContextFactory.CurrentInstance ?? m_ContextFactory.CreateDefaultInstance(crTarget);

            return activeContext.IntellisenseData;
        }

        internal void Reset()
        {
            m_ContextFactory.Reset();
        }
        #endregion
    }
}
