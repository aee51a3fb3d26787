/*
 * Fallback completion context that offers the section keywords. Its condition always matches once
 * a node left of the caret exists. When completion was started by typing rather than by shortcut,
 * and there is no usable filter text left of the caret, it supplies no intellisense range.
 */
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
	/// <summary>
	/// CompletionContext to be used if no other CompletionContext matches. Shows section keywords.
	/// </summary>
	internal class DefaultContext : BaseContext
	{
		private readonly bool m_IsIntellisenseRangeEmpty;

		public DefaultContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
			: base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
		{
			// This is evaluated once, here. GetTextLeftOfCaret also sets FilterOffset. The text is
			// empty when there is no node left of the caret or the text before the caret fails
			// IsValidFilter. For example, the caret right after ":=" gives an empty text.
			m_IsIntellisenseRangeEmpty = !startedByShortCut && GetTextLeftOfCaret().Length == 0;
		}

		protected override IntellisenseRange InitializeIntellisenseRange()
		{
			// A null range means the range is empty, and no completion range is offered.
			return !m_IsIntellisenseRangeEmpty ? base.InitializeIntellisenseRange() : null;
		}

		protected override CompLstCxtCondition InitializeMatchCondition()
		{
			return CompLstCxtCondition.TrueCondition;
		}

		/// <summary>
		/// Return itellisense data for for specific context
		/// </summary>
		/// <returns>The intellisense data containing the section keywords.</returns>
		protected override IntellisenseData InitializeIntellisenseData()
		{
            var data = new List<IDataAccess>();
            data.AddRange(this.DataProvider.GetSectionKeywordCollection());
            return new IntellisenseData(SearchKind.Keywords, data);
		}
	}
}
