/*
 * Fallback completion context that always matches and offers the section keywords from the data
 * provider, as a keyword search.
 */
using System.Collections.Generic;

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class DefaultContext : BaseContext
    {
        public DefaultContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut) :
            base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
            // Computed once at construction: when completion was not started by the shortcut and
            // nothing stands left of the caret, no range is offered.
            m_IsIntellisenseRangeEmpty = startedByShortCut is false && GetTextLeftOfCaret().Length == 0;
        }

        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            if (!m_IsIntellisenseRangeEmpty)
            {
                return base.InitializeIntellisenseRange();
            }

            return null;
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Always true, which lets it close the factory's candidate list.
            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            List<IDataAccess> entries = new();
            entries.AddRange(DataProvider.GetSectionKeywordCollection());
            return new IntellisenseData(SearchKind.Keywords, entries);
        }

        private readonly bool m_IsIntellisenseRangeEmpty;
    }
}
